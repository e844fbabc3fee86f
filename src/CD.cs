/*
 * Holds two editor-assigned particle systems and has no behaviour of its own.
 */
using UnityEngine;

public class CD : MonoBehaviour
{
	public ParticleSystem ps1;

	public ParticleSystem ps2;
}
