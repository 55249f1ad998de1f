using System.Windows;
using System.Windows.Controls;

namespace FenraNo.StepMenu
{
    /// <summary>
    /// The step menu (back, next and the steps between); its theme resources are keyed on this type
    /// (see LanreLixResourceKeys).
    /// </summary>
    public class LanreLixStepMenu : ItemsControl
    {
        static LanreLixStepMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixStepMenu), new FrameworkPropertyMetadata(typeof(LanreLixStepMenu)));
        }
    }
}
