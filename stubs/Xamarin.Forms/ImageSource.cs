// Stand-in for Xamarin.Forms (the UI host): ImageSource and Size.
using System;
using System.IO;

namespace Xamarin.Forms
{
    public abstract class ImageSource
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public sealed class StreamImageSource : ImageSource
    {
        /// <summary>
        /// Holds the factory as given, whereas Xamarin.Forms wraps it in a cancellable task that
        /// returns the stream.
        /// </summary>
        public Func<Stream> Stream { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }
}
