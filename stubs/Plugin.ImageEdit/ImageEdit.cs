// Stand-in for Plugin.ImageEdit: resize, crop and PNG encoding of a picture through SkiaSharp.
using System;
using System.Threading.Tasks;
using Plugin.ImageEdit.Abstractions;
using SkiaSharp;

namespace Plugin.ImageEdit.Abstractions
{
    public interface IEditableImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
        IEditableImage Resize(int width, int height);
        IEditableImage Crop(int x, int y, int width, int height);
        byte[] ToPng();
    }

    public interface IImageEdit
    {
        Task<IEditableImage> CreateImageAsync(byte[] imageArray);
    }
}

namespace Plugin.ImageEdit
{
    public class EditableImage : IEditableImage
    {
        private SKBitmap _bitmap;

        public EditableImage(SKBitmap bitmap) => _bitmap = bitmap;

        public int Width => _bitmap.Width;

        public int Height => _bitmap.Height;

        // a 0 width or height keeps the aspect ratio
        public IEditableImage Resize(int width, int height)
        {
            if (width <= 0) width = (int)Math.Round((double)_bitmap.Width * height / _bitmap.Height);
            if (height <= 0) height = (int)Math.Round((double)_bitmap.Height * width / _bitmap.Width);
            Replace(_bitmap.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear)));
            return this;
        }

        public IEditableImage Crop(int x, int y, int width, int height)
        {
            var cropped = new SKBitmap(width, height);
            _bitmap.ExtractSubset(cropped, new SKRectI(x, y, x + width, y + height));
            Replace(cropped.Copy());
            cropped.Dispose();
            return this;
        }

        public byte[] ToPng()
        {
            using (var image = SKImage.FromBitmap(_bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                return data.ToArray();
        }

        public void Dispose() => _bitmap?.Dispose();

        private void Replace(SKBitmap bitmap)
        {
            _bitmap.Dispose();
            _bitmap = bitmap;
        }
    }

    public class ImageEditImplementation : IImageEdit
    {
        public Task<IEditableImage> CreateImageAsync(byte[] imageArray) =>
            Task.FromResult<IEditableImage>(new EditableImage(SKBitmap.Decode(imageArray)));
    }

    public static class CrossImageEdit
    {
        private static readonly Lazy<IImageEdit> _implementation = new Lazy<IImageEdit>(() => new ImageEditImplementation());

        public static IImageEdit Current => _implementation.Value;
    }
}
