/*
 * Chooses a WPF data template by the item's runtime type, looking it up among the container's
 * resources.
 */
namespace Galsarel.General.Controls
{
	using System.Windows;
	using System.Windows.Controls;

	public class ChoiceNodeTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			FrameworkElement element = container as FrameworkElement;

			if (element != null && item != null)
			{
				if (item is ChoiceTagNode)
				{
					return element.FindResource("choiceNodeTemplate") as DataTemplate;
				}
				else if (item is ChoiceSearchNodeVM)
				{
					return element.FindResource("choiceSearchTemplate") as DataTemplate;
				}
			}

			// Other item types, null items or containers that aren't FrameworkElements get null,
			// so WPF applies its default.
			return null;
		}
	}
}
