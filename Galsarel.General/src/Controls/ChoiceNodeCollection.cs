/*
 * Closes ChoiceCollection over ChoiceNode items and adds no members.
 */
namespace Galsarel.General.Controls
{
	public class ChoiceNodeCollection : ChoiceCollection<ChoiceNode>
	{
	}
}
