/*
 * Speeds up a clicked star's particles and blocks camera rotation for this click. On the first
 * click of the initial star only, it spawns a star cloud of radius 1 around that star.
 */
using UnityEngine;

public class SelectStarOnClick : MonoBehaviour {
	public ParticleSystem particle;
	public bool initialStar;
	public StarGenerator starGen;
	public void onClick()
	{
		particle.playbackSpeed = 5f;
		
		RotateCameraOnDrag.clickUsed = true;
		if (initialStar)
		{
			initialStar = false;
			starGen.genStarCloud(this.transform.position,1,this.gameObject.GetComponent<StarWord>().word);
		}
	}
	public void RegisterStarGenerator(StarGenerator sGen)
	{
		this.starGen = sGen;
	}
}
