/*
 * Keeps a sprite renderer and a list of particle objects, and applies one uniform scale or one
 * active state to every particle in that list.
 */
using UnityEngine;
using System.Collections.Generic;


public class UserPhoto : MonoBehaviour {

	public SpriteRenderer UserPhotoSpriteRenderer;

	public List<GameObject> Particles;

	public void SetParticleScale(float ScaleFactor) {
		if (Particles == null) return;
		if (Particles.Count <= 0) return;

		for (int a = 0; a < Particles.Count; a++) {
			// Using the same factor on all three axes keeps each particle's proportions; 0.5
			// halves its size relative to its parent.
			Particles[a].transform.localScale = new Vector3 (ScaleFactor, ScaleFactor, ScaleFactor);
		}
	}

	public void ParticleOnOff(bool IsOn) {

		if (Particles == null) return;
		if (Particles.Count <= 0) return;

		for (int a = 0; a < Particles.Count; a++) {
			Particles[a].SetActive (IsOn);
		}
	}
}
