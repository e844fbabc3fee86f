/*
 * Holds effect references and a cooldown field, and its Start and Update are empty.
 */
using UnityEngine;

public class BirthCDeffect : MonoBehaviour 
{
	public GameObject cdEffect;
	private float SkillCD;
	public ParticleSystem p1;
	public ParticleSystem p2;
	void Start () 
	{
	
	}
	
	void Update () 
	{

	}
}
