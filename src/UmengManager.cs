using UnityEngine;

public class UmengManager : MonoBehaviour
{
    //是否在游戏中按下了HOME键 
    private bool isPause = true;

    // Use this for initialization
    void Start()
    {   //使得gameObject游戏物体在各种场景中都不被摧毁
        // Keeps one session tracker alive across scene loads.
        DontDestroyOnLoad(transform.gameObject);
        //开启友盟服务，开启此服务，友盟会自动统计用户使用的时间，请确保OnResume中调用了本方法
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
    }

    #region 系统生命周期，可以根据实际需要添加处理程序
    //应用程序生命周期，App的暂停和启用 
    void OnApplicationPause(bool pauseStatus)
    {
        //进入程序没按HOME键，只失去焦点了，进行到else里面执行开启分析服务方法。
        if (pauseStatus)
        {
            //记录友盟分析中的Session数据 
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        }
        // The engine's flag says which of the two it is; it also sends false once at startup.
        isPause = pauseStatus;
    }

    /**
     * 应用程序关闭后会调用 
     * 
     * */
    void OnApplicationQuit()
    {
        //尽量保证在OnKillProcess调用之后游戏进程能结束(注意清理静态类的释放和线程清理)
        Umeng.Analytics.onKillProcess();
    }

    #endregion
}
