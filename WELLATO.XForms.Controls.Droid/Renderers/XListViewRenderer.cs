/*
 * Renders Xamarin.Forms list views on Android with fast scroll off, a visible vertical scrollbar,
 * a transparent selector and a gray scrollbar thumb set through reflection. Scroll events become a
 * dp offset written back to the element's ScrollOffset. The native pull-to-refresh spinner is
 * switched off whenever IsRefreshing becomes true, and a ScrollTop notification scrolls back to
 * the first row.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Xamarin.Forms.ListView;

namespace WELLATO.XForms.Controls.Droid.Renderers
{
	public class XListViewRenderer : ListViewRenderer
	{
		readonly int[] _prevPositions;

		public XListViewRenderer(Context context) : base(context) {
			_prevPositions = new int[10];
			_prevPositions[0] = 0;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e) {
			base.OnElementChanged(e);
			if (Control != null) {
				Control.FastScrollEnabled = false;
				// Each scroll of the native list raises OnScrolled, which reports the offset to
				// the element.
				Control.Scroll += OnScrolled;
				Control.VerticalScrollBarEnabled = true;
				Control.SetSelector(Android.Resource.Color.Transparent);
				Control.CacheColorHint = global::Android.Graphics.Color.Transparent;
				try {
					// Reaches the private scroll cache of the Android view and calls
					// setVerticalThumbDrawable on its scroll bar; any reflection failure is
					// swallowed and the default thumb stays.
					var scrollCacheField = Java.Lang.Class.FromType(typeof(global::Android.Views.View)).GetDeclaredField("mScrollCache");
					scrollCacheField.Accessible = true;
					var scrollCacheValue = scrollCacheField.Get(Control);
					var scrollBarField = scrollCacheValue.Class.GetDeclaredField("scrollBar");
					scrollBarField.Accessible = true;
					var scrollBarValue = scrollBarField.Get(scrollCacheValue);
					var verticalThumbDrawable = scrollBarValue.Class.GetDeclaredMethod("setVerticalThumbDrawable", Java.Lang.Class.FromType(typeof(global::Android.Graphics.Drawables.Drawable)));
					verticalThumbDrawable.Accessible = true;
					var shapeDrawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
					shapeDrawable.Paint.Color = Color.Gray.ToAndroid();
					// Gives the thumb a width of 10 pixels.
					shapeDrawable.SetIntrinsicWidth(10);
					verticalThumbDrawable.Invoke(scrollBarValue, new[] { shapeDrawable });
				}
				catch (System.Exception) {
				}
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == ListView.IsRefreshingProperty.PropertyName && Element.IsRefreshing) {
				// Assumes the renderer's first child is the SwipeRefreshLayout that wraps the
				// native list.
				var swipeRefreshLayout = GetChildAt(0) as AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout;
				swipeRefreshLayout.Refreshing = false;
			}
			else if (e.PropertyName == "ScrollTop") {
				Control.SmoothScrollToPositionFromTop(0, 0);
			}
		}

		void OnScrolled(object sender, global::Android.Widget.AbsListView.ScrollEventArgs e) {
			var topView = Control.GetChildAt(0);
			if (topView != null) {
				// Approximates the scrolled distance as the pixels of the top row hidden above the
				// viewport plus every row before it, each counted at that row's height: with Top
				// -30, first visible position 5 and height 100 the offset is 530 px, which at
				// density 2 becomes 265 dp.
				float offset = -topView.Top + Control.FirstVisiblePosition * topView.Height;
				offset = PixelToDp(offset);
				(Element as ListView).ScrollOffset = new Point(0, offset);
			}
		}

		float PixelToDp(float px) {
			Resources r = Context.Resources;
			var dp = px / r.DisplayMetrics.Density;
			return dp;
		}
	}
}
