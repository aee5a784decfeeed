/*
 * RecyclerView support for the grid of posts. PostAdapter inflates the item layout, puts each Data
 * entry's Heading in a TextView and loads its ImageURI into an image view with FFImageLoading. It
 * raises ItemClick with the tapped position, and each holder looks up its two child views once so
 * that binding can reuse them. The itemclick interface is declared alongside.
 */
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using System;
using System.Collections.Generic;

namespace evnelor
{
    public interface itemclick
    {
        void onclick(Data item);
    }
    public class PostAdapter : RecyclerView.Adapter
    {
        public event EventHandler<PostAdapterClickEventArgs> ItemClick;
        /// <summary>
        /// Keeps a reference to the caller's list, not a copy, so ItemCount and binding read
        /// whatever that list holds at the time.
        /// </summary>
        private readonly List<Data> items;
        public PostAdapter(List<Data> items)
        {
            this.items = items;
        }
        public override int ItemCount => items.Count;
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item, parent, false);
            var holder = new PostAdapterViewHolder(itemView);
            // Attached once per holder rather than on every bind, and AdapterPosition is read at
            // click time, so a recycled view reports the item it currently shows. The value can be
            // -1 while the item is being removed.
            itemView.Click += (sender, e) => ItemClick?.Invoke(this, new PostAdapterClickEventArgs { Position = holder.AdapterPosition });
            return holder;
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var holder = (PostAdapterViewHolder)viewHolder;
            holder.title.Text = items[position].Heading;
            // The image loads asynchronously, so the text appears first and the picture fills in
            // later.
            ImageService.Instance.LoadUrl(items[position].ImageURI).Into(holder.image);
        }
    }
    public class PostAdapterViewHolder : RecyclerView.ViewHolder
    {
        public ImageViewAsync image;
        public TextView title;
        public PostAdapterViewHolder(View itemView) : base(itemView)
        {
            image = itemView.FindViewById<ImageViewAsync>(Resource.Id.imageView);
            title = itemView.FindViewById<TextView>(Resource.Id.textView);
        }
    }
    public class PostAdapterClickEventArgs : EventArgs
    {
        public int Position { get; set; }
    }
}
