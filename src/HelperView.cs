/*
 * Runs a callback one frame later by starting a coroutine that yields null once and then invokes
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class HelperView : AView
    {
        public void NextFrame(Action action) => StartCoroutine(RunActionAtNextFrame(action));

        private IEnumerator RunActionAtNextFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
