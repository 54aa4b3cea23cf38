/*
 * Each frame draws lines between nearby particles of a particle system, reusing a pool of line
 * renderers that grows when needed. A pair closer than maxDistance and farther than minDistance
 * gets a line colored from both particles. Each particle starts at most maxConnections lines and
 * the frame draws at most maxLineRenderers lines in total. Pooled lines left unused are disabled
 * at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class entity_pfx_Plexus : MonoBehaviour 
{
	public LineRenderer lineR;
	public ParticleSystem pfx;
	
	public float minDistance = 1.0f;
	public float maxDistance = 2.0f;
	
	public int maxConnections = 10;
	public int maxLineRenderers = 100; 
	
	private ParticleSystem.Particle[] particles;
	private int maxParticles;
	private int particlesCount;
	
	int i;
	int j;
	int lrIndex;
	int lineRsCount;
	int connections;

	private Vector3 p1_position;
	private Vector3 p2_position;
	
	private float distance;
	private float maxDistanceSqr;
	private float minDistanceSqr;
	
	private Color p1_color;
	private Color p2_color;
	
	private List<LineRenderer> lineRs;
	private Transform _transform; 
	private LineRenderer lr;
	
	void Start () 
	{
		lineRs = new List<LineRenderer>();
		_transform = transform;
		
		maxParticles = pfx.maxParticles;
		// The buffer is sized to the system's max particles so GetParticles can fill the same
		// array every frame.
		particles = new ParticleSystem.Particle[maxParticles];
	}
	
	void LateUpdate () 
	{
		lrIndex = 0;
		lineRsCount = lineRs.Count;
		
		if(maxConnections > 0 && maxLineRenderers > 0)
		{
			particlesCount = pfx.GetParticles(particles);
			maxDistanceSqr = maxDistance*maxDistance;
			minDistanceSqr = minDistanceSqr*minDistanceSqr;
			
			for(i=0; i<particlesCount; ++i)
			{
				if(lrIndex == maxLineRenderers)
					break;
			
				p1_position = particles[i].position;
				p1_color = particles[i].GetCurrentColor(pfx);
				
				connections = 0;
				
                
				// Starting j at i+1 visits each pair once, so 4 particles give at most 6 candidate
				// pairs.
				for(j=i+1; j<particlesCount; ++j)
				{
					p2_position = particles[j].position;
			
					distance = Vector3.Distance(p1_position, p2_position);
					if(distance < maxDistance && distance>minDistance)
					{
						p2_color = particles[j].GetCurrentColor(pfx);
						
						// When every pooled renderer is already used this frame, a new copy of
						// lineR is instantiated and appended to the pool.
						if(lrIndex == lineRsCount)
						{
							lr = Instantiate(lineR, _transform.position, _transform.rotation) as LineRenderer;
							lineRs.Add(lr);
							lineRsCount++;
						}
						
						lr = lineRs[lrIndex];
						lr.enabled = true;
						
						lr.SetPosition(0, p1_position);
						lr.SetPosition(1, p2_position);
						
						lr.SetColors(p1_color, p2_color);
						
						lrIndex++;
						connections++;
						
						if(connections == maxConnections || lrIndex == maxLineRenderers)
							break;
					} //end of if
				} //end of for j
			} //end of for i
		} //end of if

		for(i=lrIndex; i<lineRsCount; ++i)
		{
			lineRs[i].enabled = false;
		}
	} //end of late update
} //end of class 
