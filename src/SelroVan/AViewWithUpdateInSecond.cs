/*
 * Starts a coroutine when the view is enabled that calls OnUpdate repeatedly, with a pause between
 * calls.
 */
using System.Collections;
using UnityEngine;

namespace SelroVan
{
    public class AViewWithUpdateInSecond : AView
    {
        protected override void OnEnable()
        {
            base.StartCoroutine(CallUpdate());
        }

        private IEnumerator CallUpdate()
        {
            // 1.0f / 2 gives a 0.5 second pause, so OnUpdate runs about twice per second; one wait
            // object is reused on every pass.
            WaitForSeconds wait = new WaitForSeconds(1.0f / 2);
            // The first OnUpdate call waits until the end of the enabling frame.
            yield return new WaitForEndOfFrame();
            while (true)
            {
                OnUpdate();
                yield return wait;
            }
        }

        protected virtual void OnUpdate()
        {
        }
    }
}
