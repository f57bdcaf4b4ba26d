/*
 * Darkens a star's particles from white to black over fadeDuration seconds and destroys the star
 * when the time is up. Each star starts with a random head start of up to variableFade seconds, so
 * stars fade unevenly.
 */
using UnityEngine;

public class StarFade : MonoBehaviour {
	public float fadeDuration = 120f;
	public float variableFade = 20f;
	float timer;
	public bool doesNotFade = false;
    public ParticleSystem particle;
    // Use this for initialization
    void Start () {
		timer = Random.value * variableFade;
	}
	
	// Update is called once per frame
	void Update () {
		if (doesNotFade)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer >= fadeDuration)
		{
			Destroy(this.gameObject);
		}
		float percent = timer / fadeDuration;
		particle.startColor = Color.Lerp(Color.white,Color.black,percent);
	}
	
	public void HaltFade()
	{
		this.doesNotFade = true;
		if (timer > variableFade/2)
		{
			particle.startColor = Color.Lerp(Color.white,Color.black,.5f);
		}
	}
	
	public void ForceFade(float s)
	{
		float percent = timer / fadeDuration;
		this.fadeDuration = s;
		// Keeps the fade fraction. After 30 of 120 seconds, ForceFade(10) sets the timer to 2.5.
		this.timer = percent*s;
	}
}
