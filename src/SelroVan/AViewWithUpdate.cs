/*
 * Subscribes OnUpdate to the bridge's onUpdate event on enable and removes it on disable, so
 * overrides run only while the view is enabled.
 */
namespace SelroVan
{
    public abstract class AViewWithUpdate : AView
    {
        protected override void OnEnable()
        {
            Zero.ILBridge.Ins.onUpdate += OnUpdate;
        }

        protected override void OnDisable()
        {
            Zero.ILBridge.Ins.onUpdate -= OnUpdate;
        }

        protected virtual void OnUpdate()
        {
        }
    }
}
