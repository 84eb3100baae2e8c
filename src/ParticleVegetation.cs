/*
 * Keeps a mesh particle emitter and a particle renderer on this object, in edit mode too, adding
 * them on enable when they are absent. Each frame it staggers particle lifetimes. UpdateMesh,
 * which nothing in this class calls, copies the parent's shared mesh into this object's mesh
 * filter and clears the particles when the two differ or when refresh is set.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[Serializable]
public class ParticleVegetation : MonoBehaviour
{
	/// <summary>
	/// Setting it makes the next UpdateMesh reapply the parent mesh and clear particles, after
	/// which it is reset to false.
	/// </summary>
	public bool refresh;

	public ParticleVegetation()
	{
		// empty
	}

	public virtual void Update()
	{
		ParticleEmitter particleEmitter = GetComponent("MeshParticleEmitter") as ParticleEmitter;
		ParticleRenderer renderer = (ParticleRenderer)GetComponent(typeof(ParticleRenderer));
		RandomizeUV();
	}

	public virtual void OnEnable()
	{
		if (!GetComponent("MeshParticleEmitter"))
		{
			gameObject.AddComponent("MeshParticleEmitter");
		}
		if (!GetComponent("ParticleRenderer"))
		{
			gameObject.AddComponent("ParticleRenderer");
		}
	}

	public virtual void OnDisable()
	{
		// empty
	}

	public virtual void RandomizeUV()
	{
		Particle[] particles = gameObject.particleEmitter.particles;
		// Lifetimes are redistributed only when the first two particles have equal energy, so a
		// uniform batch gets staggered and an already staggered one is left alone. With fewer than
		// two particles nothing happens.
		if (particles.Length > 1 && particles[0].energy == particles[1].energy)
		{
			int i = 0;
			while (i < particles.Length)
			{
				float startEnergy = particles[i].startEnergy;
				// Each particle gets a remaining energy between 0.001 and its start energy; a
				// start energy of 4 gives a value in 0.001..4.
				particles[i].energy = UnityEngine.Random.Range(0.001f, startEnergy);
				i++;
			}
			gameObject.particleEmitter.particles = particles;
		}
	}

	public virtual void UpdateMesh()
	{
		Mesh sharedMesh = ((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
		// Requires a parent that has a MeshFilter.
		Mesh parentSharedMesh = ((MeshFilter)transform.parent.gameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
		if (sharedMesh != parentSharedMesh || refresh)
		{
			refresh = false;
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).sharedMesh = parentSharedMesh;
			((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).ClearParticles();
		}
	}
}
