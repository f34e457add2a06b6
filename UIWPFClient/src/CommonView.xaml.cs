/*
 * Code-behind for the main shell view. Menu and toolbar handlers run a command on the CommonModel
 * and then open the dialog it prepares, and a toggle button raises or lowers the bottom row by
 * animating between 20 and 207. Each dialog follows the same order: execute the model command so
 * Model.Window is filled in, resolve the view from the Unity container, register it with the
 * WindowManager, then hand it the model. The toggle starts the shared RaiseTabsStoryboard, and the
 * storyboard's completion stores the target height from finalBottomRowHeight into the
 * BottomRowHeight dependency property. The property's change callback then brings the toggle back
 * in line with the height.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Unity;
using UI.Common;
using UI.WPFClient.Views.Bookmarks;

namespace UI.WPFClient
{   
    public partial class CommonView : ViewBase
    {
        /// <summary>
        /// Height the current animation ends at. It is copied into BottomRowHeight when the
        /// storyboard completes, so it must be set before Begin.
        /// </summary>
        private double finalBottomRowHeight;

        /// <summary>
        /// Set by Unity property injection when the view is resolved from the container, and used
        /// to resolve each dialog view.
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }
        [Dependency]
        public WindowManager WindowManager { get; set; }

        /// <summary>
        /// Typed view of base.Model; the getter's cast throws if the base holds a model of another
        /// type.
        /// </summary>
        public CommonModel Model
        {
            get { return (CommonModel)base.Model; }
            set { base.Model = value; }
        }

        public CommonView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the active list's default search string back in the search box and reruns the
        /// search, then marks the routed command handled so it goes no further.
        /// </summary>
        private void ClearCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            textbox1.Text = Model.ActiveListModel.DefaultSearchString;

            Model.SearchCommand.Execute();            

            e.Handled = true;
        }

        private void AboutCommand_Click(object sender, RoutedEventArgs e)
        {
            // Running the command first is what fills Model.Window, which the new view is given
            // last.
            Model.AboutCommand.Execute();
            AboutView view = Container.Resolve<AboutView>();
            this.WindowManager.AddWindow(view);
            view.Model = Model.Window;
        }

        private void SignOutCommand_Click(object sender, RoutedEventArgs e)
        {
            Model.SignOutCommand.Execute();
        }

        /// <summary>
        /// The routed command shares the click path; ExecutedRoutedEventArgs is a RoutedEventArgs,
        /// so it can be passed straight on.
        /// </summary>
        private void AboutCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AboutCommand_Click(sender, e);
        }

        private void ConfigureCommand_Click(object sender, RoutedEventArgs e)
        {
            Model.ConfigureCommand.Execute();
            ConfigureView view = Container.Resolve<ConfigureView>();
            this.WindowManager.AddWindow(view);
            view.Model = Model.Window;
        }       

        /// <summary>
        /// This dialog is tied to BookmarkListModel, not CommonModel: that list model's NewCommand
        /// fills its own Window, which the BookmarkView receives.
        /// </summary>
        private void NewBookmarkButton_Click(object sender, RoutedEventArgs e)
        {
            BookmarkListModel bookmarkListModel = Model.BookmarkListModel;
            bookmarkListModel.NewCommand.Execute();
            BookmarkView view = Container.Resolve<BookmarkView>();
            this.WindowManager.AddWindow(view);
            view.Model = bookmarkListModel.Window;
        }

        /// <summary>
        /// Raises the bottom row from 20 to 207 unless it is already above 20. It reuses the single
        /// storyboard resource by rewriting its two key frames before each Begin.
        /// </summary>
        private void RaiseTabsButton_Checked(object sender, RoutedEventArgs e)
        {
            if (BottomRowHeight > 20d)
            {
                return;
            }
            // The resource must exist, and its first child must be a key-frame animation with at
            // least two spline key frames; any other shape throws on these casts.
            Storyboard raiseTabsStoryboard = (Storyboard)TryFindResource("RaiseTabsStoryboard");
            // a bit convoluted, but no real alternatives here
            DoubleAnimationUsingKeyFrames anim = (DoubleAnimationUsingKeyFrames)raiseTabsStoryboard.Children.First();
            SplineDoubleKeyFrame firstKeyFrame = (SplineDoubleKeyFrame)anim.KeyFrames[0];
            SplineDoubleKeyFrame secondKeyFrame = (SplineDoubleKeyFrame)anim.KeyFrames[1];
            // Always starts from the collapsed 20 rather than the current height.
            firstKeyFrame.Value = 20d;
            finalBottomRowHeight = 207d;
            secondKeyFrame.Value = finalBottomRowHeight;
            raiseTabsStoryboard.Begin();
        }

        /// <summary>
        /// Lowers the row back to 20, and is skipped when the height is already exactly 20.
        /// </summary>
        private void RaiseTabsButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (BottomRowHeight == 20d)
            {
                return;
            }
            Storyboard raiseTabsStoryboard = (Storyboard)TryFindResource("RaiseTabsStoryboard");
            // a bit convoluted, but no real alternatives here
            DoubleAnimationUsingKeyFrames anim = (DoubleAnimationUsingKeyFrames)raiseTabsStoryboard.Children.First();
            SplineDoubleKeyFrame firstKeyFrame = (SplineDoubleKeyFrame)anim.KeyFrames[0];
            SplineDoubleKeyFrame secondKeyFrame = (SplineDoubleKeyFrame)anim.KeyFrames[1];
            // Starts from the current height, so a row at 207 animates from 207 to 20.
            firstKeyFrame.Value = BottomRowHeight;
            finalBottomRowHeight = 20d;
            secondKeyFrame.Value = finalBottomRowHeight;
            raiseTabsStoryboard.Begin();
        }

        /// <summary>
        /// Stores the animation's target as the property value once the storyboard finishes, which
        /// in turn fires BottomRowHeightChanged.
        /// </summary>
        private void RaiseTabsStoryboard_Completed(object sender, EventArgs e)
        {
            BottomRowHeight = finalBottomRowHeight;
        }

        public double BottomRowHeight
        {
            get { return (double)GetValue(BottomRowHeightProperty); }
            set { SetValue(BottomRowHeightProperty, value); }
        }

        /// <summary>
        /// Registered with a default of 20, the collapsed height, and with a change callback that
        /// keeps the toggle in step.
        /// </summary>
        public static readonly DependencyProperty BottomRowHeightProperty =
            DependencyProperty.Register("BottomRowHeight",
                typeof(double), 
                typeof(CommonView),
                new UIPropertyMetadata(20d, BottomRowHeightChanged));


        /// <summary>
        /// Static DependencyProperty callback that forwards to the instance method of the
        /// CommonView whose height changed.
        /// </summary>
        private static void BottomRowHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CommonView cv = (CommonView)d;
            cv.BottomRowHeightChanged();


        }

        /// <summary>
        /// Sets the toggle to match the height only while no animation is running. Changes that
        /// arrive while the storyboard is active leave the toggle untouched.
        /// </summary>
        private void BottomRowHeightChanged()
        {
            Storyboard raiseTabsStoryboard = (Storyboard)TryFindResource("RaiseTabsStoryboard");

            ClockState cs;
            // Any exception from querying the storyboard's state is treated as Stopped, so the
            // toggle is still updated.
            try
            {
                cs = raiseTabsStoryboard.GetCurrentState();
            }
            catch(Exception)
            {
                cs = ClockState.Stopped;
            }

            if (cs != ClockState.Active)
            {                
                // The handlers are detached around the IsChecked write so that syncing the toggle
                // does not start another animation. For example, a height of 207 set from
                // elsewhere checks the toggle without animating.
                RaiseTabsButton.Checked -= this.RaiseTabsButton_Checked;
                RaiseTabsButton.Unchecked -= this.RaiseTabsButton_Unchecked;
                RaiseTabsButton.IsChecked = (BottomRowHeight > 20d);                                
                RaiseTabsButton.Checked += this.RaiseTabsButton_Checked;
                RaiseTabsButton.Unchecked += this.RaiseTabsButton_Unchecked;
            }
        }
    }  
    
}
