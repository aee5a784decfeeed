using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;

namespace evnelor
{
    public interface itemclick
    {
        void onclick(Data item);
    }
}
