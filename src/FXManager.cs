/*
 * Keeps one pool of particle effects per FX_TYPE and plays, times and returns them. Start clones
 * each prefab in effectList once as the pool template, keyed by the type read from the prefab's
 * FXSettings, and sizes every pool to normalPoolSize. The play methods take an instance from its
 * type's pool, place it, activate it and call Play. Coroutines then wait for the particle system
 * to stop before DeactivateFX releases the instance to the pool and hides it. Start must run
 * before any play call, because it builds the dictionary and sets the static instance that
 * FXSettings.Generate reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenvotiaPool;

	public class FXManager : MonoBehaviour
	{
		public GameObject[] effectList;
		public Dictionary<FX_TYPE, Pool<FXSettings>> fxDictionary;
		public int normalPoolSize = 5;

		public static FXManager instance;

		void Start()
		{
			// Set before the pools are built, since FXSettings.Generate parents its new copies
			// under FXManager.instance.
			instance = this;

			fxDictionary = new Dictionary<FX_TYPE, Pool<FXSettings>>();
			CreateDictFX(effectList, normalPoolSize);
		}

		private void CreateDictFX(GameObject[] list, int size)
		{
			for (int i = 0; i < list.Length; i++)
			{
				FXSettings fx = Instantiate(list[i], transform).GetComponent<FXSettings>();
                fx.gameObject.SetActive(false);
				FX_TYPE type = list[i].GetComponent<FXSettings>().type;

				// Dictionary.Add throws on a repeated key, so each FX_TYPE may appear only once in
				// effectList.
				fxDictionary.Add(type, new Pool<FXSettings>(fx));
				fxDictionary[type].SetSize(size);
			}
		}

		FXSettings GetFX(FX_TYPE type)
		{
			// Indexing throws KeyNotFoundException for a type that no prefab in effectList
			// declares.
			FXSettings fx = fxDictionary[type].Take();
            return fx;
		}

        public void Setup()
        {
            foreach (FX_TYPE key in fxDictionary.Keys)
            {
                // The used objects are copied into a new list, so releasing them inside the loop
                // does not change the collection being walked.
                foreach (FXSettings script in new List<FXSettings>(fxDictionary[key].GetUsedObjects()))
                {
                    DeactivateFX(script);
                }
            }
        }

        #region PLAY
        public FXSettings PlayOneShot(FX_TYPE type, Vector3 pos)
		{
			FXSettings fx = GetFX(type);
			fx.transform.position = pos;
            fx.gameObject.SetActive(true);

            fx.Play();

			// The instance returns to the pool only after its particle system stops by itself. A
			// looping system keeps its instance until one of the stop methods is called.
			StartCoroutine(DeactivateAtEnd(fx));

			return fx;
		}

		public void PlayDuringTime(FX_TYPE type, Vector3 pos, float time)
		{
			FXSettings fx = GetFX(type);
			fx.transform.position = pos;
			fx.gameObject.SetActive(true);

			fx.Play();

			// After time seconds the effect stops emitting, and it is released once its remaining
			// particles have died out.
			StartCoroutine(WaitForDeactivate(fx, time));
		}
		//----------------------------------------
		public void PlayDelayed(FX_TYPE type, Vector3 pos, float time)
		{
			StartCoroutine(WaitForPlay(type, pos, time));
		}

		IEnumerator WaitForPlay(FX_TYPE type, Vector3 pos, float time)
		{
			yield return new WaitForSeconds(time);
			PlayOneShot(type, pos);
		}
		//----------------------------------------
		public FXSettings Play(FX_TYPE type, Vector3 pos)
		{
			FXSettings fx = GetFX(type);
			fx.transform.position = pos;
			fx.gameObject.SetActive(true);

			fx.Play();

			return fx;
		}

		/// <summary>
		/// Leaves the effect where it was last placed. Neither Play overload schedules
		/// deactivation, so the caller has to stop the effect.
		/// </summary>
		public FXSettings Play(FX_TYPE type)
		{
			FXSettings fx = GetFX(type);
			fx.gameObject.SetActive(true);
			fx.Play();

			return fx;
		}
		#endregion
		#region STOP
		public void Stop(FXSettings fx)
		{
			if (fx != null)
				DeactivateFX(fx);
		}

		public void StopAtEnd(FXSettings fx)
		{
			StartCoroutine(DeactivateAtEndWithStop(fx));
		}

		public void StopDelayed(FXSettings fx, float time)
		{
			StartCoroutine(WaitForDeactivate(fx, time));
		}

		public void StopWithType(FX_TYPE type)
		{
			// Stops the first in-use instance of this type; when none is in use, nothing happens.
			if (fxDictionary[type].UsedObjects() > 0)
			{
				FXSettings fx = fxDictionary[type].GetUsedObjects()[0];
				fxDictionary[type].Release(fx);

				fx.gameObject.SetActive(false);
			}
		}
		#endregion
		//----------------------------------------
		void DeactivateFX(FXSettings fx)
		{
			// Looks up the pool by the instance's own type field, so that field must match the key
			// the instance was taken from.
			fxDictionary[fx.type].Release(fx);

			fx.gameObject.SetActive(false);
		}

		IEnumerator WaitForDeactivate(FXSettings fx, float time)
		{
			yield return new WaitForSeconds(time);
			StartCoroutine(DeactivateAtEndWithStop(fx));
		}

		IEnumerator DeactivateAtEnd(FXSettings fx)
		{
			// Reads the ParticleSystem on the effect's root object and polls every 0.1 s, so
			// release can trail the real end by up to that much.
			ParticleSystem particles = fx.GetComponent<ParticleSystem>();
			WaitForSeconds t = new WaitForSeconds(0.1f);

			while (particles.isPlaying)
			{
				yield return t;
			}

			DeactivateFX(fx);
		}

		IEnumerator DeactivateAtEndWithStop(FXSettings fx)
		{
			// Unlike DeactivateAtEnd, this stops emission first so that looping effects also end;
			// a null fx is skipped.
			if (fx != null)
			{
				ParticleSystem particles = fx.GetComponent<ParticleSystem>();
				WaitForSeconds t = new WaitForSeconds(0.1f);

				particles.Stop();
				while (particles.isPlaying)
				{
					yield return t;
				}

				DeactivateFX(fx);
			}
		}
	}
