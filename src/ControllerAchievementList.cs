/*
 * Fills a scroll list with one row per achievement from the shop data. Each instantiated prefab
 * gets the achievement's texts and counts and is placed under a new list-item container, which is
 * the object added to the list.
 */
using UnityEngine;

public class ControllerAchievementList : MonoBehaviour {
    public GameObject itemPrefab;
    public UIScrollList list;
    private void Start() {
        list.ClearList(true);

        foreach (AchievementData d in ShopData.Instance.GetAchievementList()) {
            GameObject newitem = new GameObject("BtnContainer");
			newitem.AddComponent<UIListItemContainer>();

			GameObject go = (GameObject)Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
            AchievementItem e = go.GetComponent<AchievementItem>();
            e.TxtName.Text = d.Name;
			e.Target.Text = d.Target;
			e.TargetCount.Text = d.TargetCount.ToString();
			e.Points.Text=d.Points.ToString();
			e.NowCount.Text=d.NowCount.ToString();
            // Only a value of exactly 1 shows the earned marker; every other value hides it.
            if (d.IsGotIt == 1) {
                e.IsGotIt.SetActive(true);
            } else {
                e.IsGotIt.SetActive(false);
            }
            go.SetActive(true);
			go.transform.parent = newitem.transform;
			list.AddItem(newitem);
        }
    }
}
