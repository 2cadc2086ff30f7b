/*
 * Declares a callback type that takes a single UIEventHandlerArgs argument and returns nothing.
 */
namespace Cyrabex.Common.CommonTasks
{
	public delegate void UIEventEndHandler(UIEventHandlerArgs e);
}
