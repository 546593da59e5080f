/*
 * Describes each visited item property: every visit method appends one ViewProperty holding the
 * property's display name and a fixed lower-case type label, so ViewProperties lists the
 * properties in visit order.
 */
using System.Collections.Generic;
using ZenvoLin;
using Galsarel.Hermes.DataViews;

namespace Galsarel.Hermes.ConcreteFieldVisitors
{
    public class ViewPropertyVisitor : IItemPropertyVisitor
    {
        /// <summary>
        /// A public, reassignable field that the constructor creates empty; it grows by one entry
        /// per visit and is never cleared here, so reusing an instance accumulates entries.
        /// </summary>
        public List<ViewProperty> ViewProperties;
        public ViewPropertyVisitor()
        {
            ViewProperties = new List<ViewProperty>();
        }

        public override void visitBoolProperty(IItemBooleanProperty property)
        {
            // The labels are literals per kind: bool, datetime, integer, metalink, number, string,
            // user and version.
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(),"bool"));
        }

        public override void visitDateTimeProperty(IItemDateTimeProperty property)
        {
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(), "datetime"));
        }

        public override void visitIntegerProperty(IItemIntegerProperty property)
        {
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(), "integer"));
        }

        public override void visitMetaLinkProperty(IItemMetaLinkProperty property)
        {
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(), "metalink"));
        }      

        public override void visitNumberProperty(IItemNumberProperty property)
        {
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(), "number"));
        }

        public override void visitStringProperty(IItemStringProperty property)
        {
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(), "string"));
        }

        public override void visitUserProperty(IItemUserProperty property)
        {
            // User properties get their own label rather than "string".
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(), "user"));
        }

        public override void visitVersionProperty(IItemVersionProperty property)
        {
            this.ViewProperties.Add(new ViewProperty(property.getDisplayName().std_str(), "version"));
        }
    }
}
