/*
 * WPF helpers for deferred focus, selecting an item by a predicate and focusing its list box row,
 * running pending dispatcher work, turning a bool into a visibility, and dimming a button's image
 * when it is disabled.
 */
namespace EvidenciaUctov.Utils
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;

    public static class WpfUtils
    {
        public static void Focus(this Dispatcher dispatcher, UIElement element)
        {
            // Focus is queued at Background priority, so it runs after pending layout and render
            // work, once the element can take focus.
            dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                (Action)(() => element.Focus()));
        }

        /// <summary>
        /// Selects the first item of type T that matches the predicate. For a ListBox it also
        /// scrolls to the item and focuses its container, which may not exist until the generator
        /// has finished.
        /// </summary>
        public static void Oznacit<T>(this Selector control, Func<T, bool> predicate)
        {
            var item = control.ItemsSource.OfType<T>().FirstOrDefault(predicate);
            var listBox = control as ListBox;
            // Declared before it is assigned so the lambda can refer to itself when unsubscribing.
            EventHandler smernikNaEvent = null;
            // With no match, or a control that is not a ListBox, no handler is attached and only
            // the selection is set.
            if (item != null && listBox != null)
            {
                smernikNaEvent = (sender, e) =>
                {
                    if (listBox.ItemContainerGenerator.Status ==
                        GeneratorStatus.ContainersGenerated)
                    {
                        var selectedIndex = listBox.SelectedIndex;
                        // Nothing is selected, so there is nothing to focus and the handler
                        // removes itself.
                        if (selectedIndex < 0)
                        {
                            control.ItemContainerGenerator.StatusChanged -= smernikNaEvent;
                            return;
                        }

                        var zvolenaPolozka = listBox.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ListBoxItem;
                        // A missing container keeps the handler attached for a later status
                        // change.
                        if (zvolenaPolozka != null)
                        {
                            Focus(Dispatcher.CurrentDispatcher, zvolenaPolozka);
                            control.ItemContainerGenerator.StatusChanged -= smernikNaEvent;
                        }
                    }
                };

                control.ItemContainerGenerator.StatusChanged += smernikNaEvent;
            }

            // Set to the match, or null when nothing matches.
            control.SelectedValue = control.ItemsSource.OfType<T>().FirstOrDefault(predicate);
            if (listBox != null)
            {
                listBox.ScrollIntoView(listBox.SelectedItem);
            }

            // With the containers already generated no status change may follow, so the handler
            // runs once now; it stays attached only while the container is still missing.
            smernikNaEvent?.Invoke(control.ItemContainerGenerator, EventArgs.Empty);
        }

        /// <summary>
        /// Runs a nested dispatcher loop until an operation queued at Background priority executes.
        /// Work queued at higher priority, such as layout, rendering and input, is processed first;
        /// the callback then ends the frame and the call returns.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame(true);
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(arg =>
            {
                var f = arg as DispatcherFrame;
                f.Continue = false;
            }), frame);

            Dispatcher.PushFrame(frame);
        }

        public static Visibility ToVisibility(this bool value)
        {
            // False gives Collapsed, not Hidden, so the element takes no layout space.
            return value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Sets opacity 1.0 when the button is enabled and 0.2 when it is disabled. Buttons whose
        /// content is not an Image are left as they are. The caller must invoke this on each
        /// IsEnabled change, because nothing here subscribes to it.
        /// </summary>
        public static void ButtonIsEnabledChanged(this Button button)
        {
            var image = button.Content as Image;
            if (image != null)
            {
                image.Opacity = button.IsEnabled ? 1.0 : 0.2;
            }
        }
    }
}
