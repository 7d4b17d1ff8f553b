using System;
using System.Collections;
using UnityEngine;

namespace SkyGameKit
{
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// Runs action after time seconds on mono's coroutines, in real time when ignoreTimeScale is
        /// set. Nothing runs if mono is disabled or destroyed first.
        /// </summary>
        public static void Delay(this MonoBehaviour mono, float time, Action action, bool ignoreTimeScale = false)
        {
            mono.StartCoroutine(DelayAction(time, action, ignoreTimeScale));
        }

        private static IEnumerator DelayAction(float time, Action action, bool ignoreTimeScale)
        {
            if (ignoreTimeScale)
            {
                yield return new WaitForSecondsRealtime(time);
            }
            else
            {
                yield return new WaitForSeconds(time);
            }

            action();
        }
    }
}
