/*
 * Wraps an NVComponent as a tree node labelled with its Description, drawing mandatory components
 * in a bold copy of the tree view's font.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NVSlimmer
{
    class ComponentTreeNode : TreeNode
    {
        public NVComponent Component { get; set; }

        public ComponentTreeNode(NVComponent component, TreeView tv)
        {
            Text = component.Description;
            Component = component;

            if (component.Importance == NVComponent.Importances.Mandatory) NodeFont = new Font(tv.Font, FontStyle.Bold);
        }
    }
}
