/*
 * Stand-in for HelixToolkit.Wpf's HelixViewport3D, a 3D renderer: a plain WPF Viewport3D, with no
 * camera control, that SurfaceView.xaml can name as h:HelixViewport3D.
 */
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf", "HelixToolkit.Wpf")]

namespace HelixToolkit.Wpf
{
    public class HelixViewport3D : Viewport3D
    {
    }
}
