/*
 * Sets a star's particle playback back to normal speed when the star is deselected.
 */
using UnityEngine;

public class DeselectStar : MonoBehaviour {
	public ParticleSystem particle;
	public void onDeselect()
	{
		particle.playbackSpeed = 1;
	}
}
