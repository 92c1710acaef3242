using System.Windows.Forms;

namespace NVSlimmer
{
    partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }
    }
}
