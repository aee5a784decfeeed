// Stand-in for FFImageLoading: LoadUrl(..).Into(view) puts the address into the view, which the device
// prints; nothing is downloaded or drawn.
using Android.Content;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();
        public TaskParameter LoadUrl(string url) => new TaskParameter { url = url };
    }
    public class TaskParameter
    {
        internal string url;
        public void Into(Views.ImageViewAsync imageView) => imageView.image = url;
    }
}
namespace FFImageLoading.Views
{
    public class ImageViewAsync : Android.Widget.ImageView { public ImageViewAsync(Context context) : base(context) { } }
}
