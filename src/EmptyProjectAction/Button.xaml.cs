/*
 * Code-behind for a XAML-defined button; the constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace EmptyProjectAction {
    public partial class Button {
        public Button() {
            InitializeComponent();
        }
    }
}
