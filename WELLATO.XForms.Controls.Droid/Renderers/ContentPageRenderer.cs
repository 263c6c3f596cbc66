/*
 * Registered as the renderer for every ContentPage, it paints the status bar with
 * WELLATOControls.BarColor when that is set and lets each page force the hosting activity's
 * orientation. The activity's requested orientation is captured at construction. The page's
 * Orientation is applied when the renderer attaches to the window and whenever that property
 * changes, and the captured value is put back on detach.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using WELLATO.XForms.Controls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using PageRenderer = Xamarin.Forms.Platform.Android.PageRenderer;
using Window = Android.Views.Window;

[assembly: ExportRenderer(typeof(ContentPage), typeof(ContentPageRenderer))]

namespace WELLATO.XForms.Controls.Droid.Renderers
{
     internal class ContentPageRenderer : PageRenderer
     {
          /// <summary>
          /// The renderer's context, taken as an activity; every orientation change and the
          /// status-bar color go through it.
          /// </summary>
          readonly Activity _activity;
          readonly ScreenOrientation _defaultOrientation;

          public ContentPageRenderer(Context context) : base(context)
          {
               _activity = Context as Activity;
               // Captured before any page setting is applied, so OnDetachedFromWindow can restore
               // the orientation the activity had when this renderer was built.
               _defaultOrientation = _activity.RequestedOrientation;
               if (WELLATOControls.BarColor != null)
               {
                    // Any failure while styling the window is swallowed, leaving the status bar as
                    // it was.
                    try
                    {
                         Window window = _activity.Window;
                         // Android only honors SetStatusBarColor when the window draws system bar
                         // backgrounds and the status bar is not translucent, hence these two flag
                         // changes first.
                         window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                         window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                         window.SetStatusBarColor(((Xamarin.Forms.Color)WELLATOControls.BarColor).ToAndroid());
                    }
                    catch
                    {
                         /* ignored */
                    }
               }
          }
          protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
          {
               base.OnElementPropertyChanged(sender, e);
               if (e.PropertyName == ContentPage.OrientationProperty.PropertyName)
               {
                    var page = Element as ContentPage;
                    if (page != null)
                         SetPageOrientation(page.Orientation);
               }
          }

          protected override void OnAttachedToWindow()
          {
               base.OnAttachedToWindow();

               var page = Element as ContentPage;

               if (page != null)
                    SetPageOrientation(page.Orientation);
          }

          protected override void OnDetachedFromWindow()
          {
               base.OnDetachedFromWindow();

               _activity.RequestedOrientation = _defaultOrientation;
          }

          void SetPageOrientation(PageOrientation orientation)
          {
               if (orientation == PageOrientation.Vertical)
               {
                    _activity.RequestedOrientation = ScreenOrientation.Portrait;
               }
               else if (orientation == PageOrientation.Horizontal)
               {
                    _activity.RequestedOrientation = ScreenOrientation.UserLandscape;
               }
               else
               {
                    // Any other orientation value throws, and the exception reaches
                    // OnAttachedToWindow or OnElementPropertyChanged.
                    throw new NotSupportedException(orientation + " is not supported");
               }
          }
     }
}
