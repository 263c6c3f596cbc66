/*
 * Platform contract that asynchronously measures a Xamarin.Forms ImageSource and returns its Size.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IImageService
    {
        Task<Size> GetSizeOfImageSourceAsync(ImageSource imageSource);
    }
}
