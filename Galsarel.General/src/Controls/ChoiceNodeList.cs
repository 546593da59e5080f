/*
 * Closes ChoiceList over ChoiceNode items and adds no members.
 */
namespace Galsarel.General.Controls
{
	public class ChoiceNodeList : ChoiceList<ChoiceNode>
	{
	}
}
