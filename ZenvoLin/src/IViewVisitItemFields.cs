using System;

namespace ZenvoLin {

/// <summary>
/// IView::visitItemFields, which the generated IView wrapper lacks (003's observer handlers
/// call it): hands the visitor the item's fields as the view shows them, through the engine
/// entry point IView_visitItemFields.
/// </summary>
public static class IViewItemFieldsExtensions {
  public static void visitItemFields(this IView view, IFieldVisitor visitor, IItem item) {
    ZenvoLinEngine.Call("IView_visitItemFields", typeof(void), new object[] { IView.getCPtr(view).Handle, IFieldVisitor.getCPtr(visitor).Handle, IItem.getCPtr(item).Handle });
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
