/*
 * Draws a line that grows from startPos to endPos over duration seconds and plays a connect sound
 * when it is complete. A player line sets playerLineRunning while it grows. Society lines hold
 * still while the game is paused and a player line is running. A finished society line clears
 * isPaused.
 */
using UnityEngine;

public class LerpLine: MonoBehaviour
{

    public Vector3 startPos;
    public Vector3 endPos;
    float timer;
    public float duration = 1f;
    public bool started;
    public LineRenderer lr;
    public Material playerLine;
	public Material societyLine;
	
	public bool isPlayerLine = true;
	
	void Start()
	{
		if (started)
		{
			if (!isPlayerLine)
			{
				lr.material = societyLine;
			}
			else
			{
				globalState.playerLineRunning = true;
			}
			lr.SetPosition(0,startPos);
			lr.SetPosition(1, Vector3.Lerp(startPos,endPos,timer/duration));
		}
	}
	
	void Update()
	{
		if (started)
		{
			if ((globalState.isPaused && globalState.playerLineRunning && !isPlayerLine))
			{
				return;
			}
			timer += Time.deltaTime;
			if (timer >= duration)
			{
				AudioManager.PlayConnect();
				started = false;
				// Clamping to duration makes the final SetPosition land exactly on endPos.
				timer = duration;
				if (!isPlayerLine)
				{
					globalState.isPaused = false;
				}
				else
				{
					globalState.playerLineRunning = false;
				}
			}
			lr.SetPosition(0,startPos);
			lr.SetPosition(1, Vector3.Lerp(startPos,endPos,timer/duration));
		}
	}
}
