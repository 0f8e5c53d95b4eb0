/*
 * Code-behind for a UserControl whose look comes entirely from its XAML; the constructor only
 * loads that markup.
 */
using System.Windows.Controls;

namespace EmptyProjectAction {
    public partial class CloseButton : UserControl {
        public CloseButton() {
            InitializeComponent();                                                                                                            
        }
    }
}
