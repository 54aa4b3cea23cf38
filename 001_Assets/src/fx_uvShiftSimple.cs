/*
 * Scrolls a renderer's material texture offset over time. Start caches the renderer and begins the
 * X loop. Each step of that loop adds v_direction * f_speed * MouseLookY.deltaTime, copies the
 * offset to the bump map and wraps an axis back to zero once it passes the texture scale. It then
 * schedules the next step through a short coroutine wait.
 */
using UnityEngine;
using System.Collections;

public class fx_uvShiftSimple : MonoBehaviour 
{
	
	public float f_speed;
	public Vector2 v_direction;
	public float tillThis;
	public Renderer rnderer;
	
	private float f_offset;
	private Vector2 f_resetVec;
	
	private void Start () 
	{
		rnderer = GetComponent<Renderer>();
		f_resetVec.x = 0.0f;
		f_resetVec.y = 0.0f;
		uvShiftLoopX();
	}
	
	private void uvShiftLoopX()
	{
		f_offset = MouseLookY.deltaTime * f_speed;
		rnderer.material.mainTextureOffset += v_direction * f_offset;
		rnderer.material.SetTextureOffset ("_BumpMap", rnderer.material.mainTextureOffset);
		f_resetVec = Vector2.zero;
		
		// Wrapping x keeps the current y, and the y check below keeps x, so each axis restarts on
		// its own.
		if(rnderer.material.mainTextureOffset.x > rnderer.material.mainTextureScale.x)
		{
			f_resetVec.y = rnderer.material.mainTextureOffset.y;
			rnderer.material.mainTextureOffset = f_resetVec;
			rnderer.material.SetTextureOffset ("_BumpMap", f_resetVec);
		}
		f_resetVec = Vector2.zero;
		if(rnderer.material.mainTextureOffset.y > rnderer.material.mainTextureScale.y)
		{
			f_resetVec.x = rnderer.material.mainTextureOffset.x;
			rnderer.material.mainTextureOffset = f_resetVec;
			rnderer.material.SetTextureOffset ("_BumpMap", f_resetVec);
		}
		StartCoroutine (waitX ());
		
	}
	
	IEnumerator waitX ()
	{
		// Waiting yields control, so each step runs from a new coroutine instead of nesting calls.
		yield return new WaitForSeconds (0.001f);
		uvShiftLoopX ();
	}

	private void uvShiftLoopY()
	{
		f_offset = MouseLookY.deltaTime * f_speed;
		GetComponent<Renderer>().material.mainTextureOffset += v_direction * f_offset;
		// Unlike the X loop, this wraps only when y passes 1 and leaves the bump map offset alone.
		if (GetComponent<Renderer>().material.mainTextureOffset.y > 1.0f) 
		{
			GetComponent<Renderer>().material.mainTextureOffset = f_resetVec;
		}
		StartCoroutine (waitY ());
		
	}
	
	IEnumerator waitY ()
	{
		yield return new WaitForSeconds (0.001f);
		uvShiftLoopY ();
	}
	
	private void uvShiftLoopXonce()
	{
		f_offset = MouseLookY.deltaTime * f_speed;
		GetComponent<Renderer>().material.mainTextureOffset += v_direction * f_offset;
		// Scheduling stops once x reaches tillThis, so the scroll runs a single time.
		if (GetComponent<Renderer>().material.mainTextureOffset.x < tillThis) 
		{
			StartCoroutine (waitXonce ());
		}
	}
	
	IEnumerator waitXonce ()
	{
		yield return new WaitForSeconds (0.001f);
		uvShiftLoopXonce ();
	}
	
	private void uvShiftLoopYonce()
	{
		f_offset = MouseLookY.deltaTime * f_speed;
		GetComponent<Renderer>().material.mainTextureOffset += v_direction * f_offset;
		// The same one-shot rule, applied to y.
		if (GetComponent<Renderer>().material.mainTextureOffset.y < tillThis) 
		{
			StartCoroutine (waitYonce ());
		}
	}
	
	IEnumerator waitYonce ()
	{
		yield return new WaitForSeconds (0.001f);
		uvShiftLoopYonce ();
	}
}
