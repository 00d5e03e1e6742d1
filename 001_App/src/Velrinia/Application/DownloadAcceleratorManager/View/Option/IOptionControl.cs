/*
 * Pairs toOptionModel, which returns an untyped object, with fromOptionModel, which takes no
 * arguments and returns nothing.
 */
namespace Velrinia.Application.DownloadAcceleratorManager.View.Option 
{
    public interface IOptionControl {

        object toOptionModel();

        void fromOptionModel();

    }

}
