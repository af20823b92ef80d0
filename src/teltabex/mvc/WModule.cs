/*
 * Base for modules. Its constructor registers the instance in MVCCharge, where a second instance
 * of the same class throws. startUp is an empty hook, and dispose unregisters the module so the
 * class can be constructed again.
 */
namespace teltabex.mvc
{
    public class WModule
    {
        public WModule()
        {
            MVCCharge.Instance.addModule(this);
        }

        public MVCCharge mvcCharge
        {
            get
            {
                return MVCCharge.Instance;
            }
        }

        public virtual void startUp() {
        }

        public void sendCommand<T>(System.Object objParam) where T : WCommand, new()
        {
            MVCCharge.Instance.sendCommand<T>(objParam);
        }

        public virtual void dispose()
        {
            mvcCharge.removeModule(this);
        }
    }
}
