using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// A menu of hands: opening it lists the hands GetSourceHands gives, each as a hand view of
    /// Heroname; HandViewAdded lets the owner handle clicks on each of them.
    /// </summary>
    public class HandsMenu : Menu
    {
        private readonly MenuItem rootItem = new MenuItem { Header = "Hands", Padding = new Thickness(2) };

        public HandsMenu()
        {
            // A placeholder item lets the root open a submenu before the hands are listed.
            rootItem.Items.Add(new MenuItem());
            rootItem.SubmenuOpened += OnSubmenuOpened;
            Items.Add(rootItem);
        }

        public string Heroname { get; set; }

        public Func<IEnumerable<Hand>> GetSourceHands { get; set; }

        public event Action<HandView> HandViewAdded;

        public void CloseMenu()
        {
            rootItem.IsSubmenuOpen = false;
        }

        /// <summary>
        /// The hands are read again on each opening, so newly played hands show up.
        /// </summary>
        private void OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != rootItem)
                return;

            rootItem.Items.Clear();
            foreach (Hand hand in GetSourceHands())
            {
                var handView = new HandView(HandViewProps.Create(hand).Player(Heroname).Build());
                rootItem.Items.Add(new MenuItem { Header = handView });
                HandViewAdded?.Invoke(handView);
            }
        }
    }
}
