using System;
using System.Collections.Generic;
using Galsarel.Diagnostics.Client;
using Galsarel.Hermes.DataViews;
using Galsarel.General.Resources;
using Galsarel.Outlook.Interfaces;
using System.Xml.Linq;

namespace Galsarel.Outlook.PST
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    public static class FolderView
    {
        private const string ViewName = "Galsarel View";

        /// <summary>
        /// Builds or refreshes the per-folder table view named ViewName and applies it. Never
        /// throws: on any failure it falls back to the first view in the folder's collection, and
        /// returns null only when the folder has no views at all. When props is null the definition
        /// stays null, and the view keeps its current layout.
        /// </summary>
        public static Outlook.View SetupBasicView(Outlook.MAPIFolder folder, List<ViewProperty> props = null, List<ViewPropertySort> sorts = null, List<ViewPropertyGroupBy> groupBys = null)
        {
            LoggingManager.Instance.Info("Starting \"SetupBasicView\" for folder, \"{0}\".", folder.Name);

            Outlook.Views viewCollection = folder.Views;
            Outlook.View view = null;

            // ******
            // CREATE
            // ******
            try
            {
                // Looks the view up by name, so repeated calls reuse one view per folder instead
                // of adding duplicates. The null check below treats a null result as "not created
                // yet".
                view = viewCollection[ViewName];

                string viewDefinition = null;
                if (props != null)
                {
                    // The definition is built before the view is added, because building it also
                    // registers the folder's user-defined fields that the columns refer to.
                    viewDefinition = PrepareViewDefinition(folder, props, sorts, groupBys);
                }

                if (view == null)
                {
                    // >> This is just the first time
                    LoggingManager.Instance.Info("Creating Outlook view, \"{0}\" for the first time.", ViewName);
                    try
                    {
                        // The add is tried four times in a row with no delay between attempts.
                        // Only the fourth failure is rethrown, and the outer catch below absorbs
                        // it.
                        view = viewCollection.Add(ViewName, Outlook.OlViewType.olTableView, Outlook.OlViewSaveOption.olViewSaveOptionThisFolderOnlyMe);
                    }
                    catch (Exception ex)
                    {
                        LoggingManager.Instance.Error(ex, "This first attempt to add a new Outlook view has failed. [Name = \"{0}\"] ", ViewName);
                        LoggingManager.Instance.Info("Trying again (Attempt 2)...");
                        try
                        {
                            view = viewCollection.Add(ViewName, Outlook.OlViewType.olTableView, Outlook.OlViewSaveOption.olViewSaveOptionThisFolderOnlyMe);
                        }
                        catch (Exception ex1)
                        {
                            LoggingManager.Instance.Error(ex1, "This second attempt to add a new Outlook view has failed. [Name = \"{0}\"] ", ViewName);
                            LoggingManager.Instance.Info("Trying again (Attempt 3)...");
                            try
                            {
                                view = viewCollection.Add(ViewName, Outlook.OlViewType.olTableView, Outlook.OlViewSaveOption.olViewSaveOptionThisFolderOnlyMe);
                            }
                            catch (Exception ex2)
                            {
                                LoggingManager.Instance.Error(ex2, "This third attempt to add a new Outlook view has failed. [Name = \"{0}\"] ", ViewName);
                                LoggingManager.Instance.Info("Trying again (Attempt 4)...");
                                try
                                {
                                    view = viewCollection.Add(ViewName, Outlook.OlViewType.olTableView, Outlook.OlViewSaveOption.olViewSaveOptionThisFolderOnlyMe);
                                }
                                catch (Exception ex3)
                                {
                                    LoggingManager.Instance.Error(ex3, "This fourth attempt to add a new Outlook view has failed. There will be no further attempts. [Name = \"{0}\"] ", ViewName);
                                    // Rethrowing ex3 this way resets its stack trace. The error
                                    // has already been logged above with the original exception.
                                    throw ex3; //No more retries. user should send logs.
                                }
                            }
                        }
                    }

                }
                else
                {
                    // >>  This implies that Galsarel has been here before, update it.
                    LoggingManager.Instance.Info("Found Outlook view, \"{0}\" in the existing list of views. We will simply reset its schema.", ViewName);
                }

                // The schema is written whenever a definition was built, so an existing view is fully replaced by
                // the current property, sort and group lists. Save must come before Apply so the
                // applied layout is the stored one.
                if (viewDefinition != null)
                {
                    view.XML = viewDefinition;
                }
                view.Save();
                view.Apply();
            }
            catch (Exception ex)
            {
                // Clearing the view here sends any failure (adding, setting the XML, saving or
                // applying) into the fallback search below, instead of returning a half-configured
                // view.
                view = null;
                LoggingManager.Instance.Error(ex, "Could not attach default view. View {0} not found.", ViewName);
            }

            // >>  If we were unable to construct a view above, then just return
            //     whatever view available (if any).
            if (view == null && viewCollection.Count > 0)
            {
                // The collection is enumerated as object with a type check, and the first item
                // that casts to View is taken. This is the first view, not necessarily the one
                // currently in use.
                foreach (object vw in viewCollection)
                {
                    var viewFirst = vw as Outlook.View;
                    if (viewFirst != null)
                    {
                        view = viewFirst;
                        break;
                    }
                }
            }

            if (view == null)
            {
                LoggingManager.Instance.Error("The \"{0}\" Outlook view could not be added to this location and so other Outlook view could be located as an alternative.", ViewName);
            }

            return view;
        }

        /// <summary>
        /// Maps a field name to the property tag used in view XML. Spaces are removed, so
        /// "GalsarelFieldDue Date" becomes ".../GalsarelFieldDueDate". Metalink columns and the
        /// field icon column instead share one fixed proptag.
        /// </summary>
        private static string CreatePropertyId(string name, string propertyTypeName)
        {
            string propertyId = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/" + name.Replace(" ", "");

            // >> The "metalink" or "Galsarel Field Icon", rendering is a special case.
            if (propertyTypeName == "metalink" || name.ToLowerInvariant() == "galsarelfieldicon")
            {
                propertyId = "http://schemas.microsoft.com/mapi/proptag/0x0fff0102";
            }

            return propertyId;
        }

        /// <summary>
        /// Registers "GalsarelField"+name on the folder only when it is missing. Adding a name that
        /// already exists would fail, and the caller ignores that failure anyway.
        /// </summary>
        private static void AddOutlookFieldForLocation(Outlook.MAPIFolder folder, string name, Outlook.OlUserPropertyType type)
        {
            Outlook.UserDefinedProperty oProp = folder.UserDefinedProperties.Find("GalsarelField" + name);
            if (oProp == null)
            {
                folder.UserDefinedProperties.Add("GalsarelField" + name, type);
            }
        }

        /// <summary>
        /// Converts a library type name to the type token used in view XML. Anything other than
        /// "number" or "integer", including null, becomes "string".
        /// </summary>
        private static string GetOutlookPropertyTypeName(string propertyType)
        {
            string outlookType = string.Empty;
            switch (propertyType)
            {
                case "number":
                    outlookType = "float";
                    break;
                case "integer":
                    outlookType = "i";
                    break;
                default:
                    outlookType = "string";
                    break;
            }
            return outlookType;
        }

        /// <summary>
        /// Returns null when props is null. Column order follows props. Grouping and sort entries
        /// whose property is not in props are dropped without any error.
        /// </summary>
        private static string PrepareViewDefinition(Outlook.MAPIFolder folder, List<ViewProperty> props, List<ViewPropertySort> sorts, List<ViewPropertyGroupBy> groupBys)
        {
            if (props == null)
            {
                LoggingManager.Instance.Error("No SharePoint properties in the current view could be found to construct an associated Outlook View.");
                return null;
            }

            XDocument viewDoc = new XDocument();
            XElement viewRoot = new XElement("view");
            viewRoot.SetAttributeValue("type", "table");

            //Set the standard node in the view xml.
            viewRoot.Add(new XElement("viewname", ViewName));
            viewRoot.Add(new XElement("viewstyle", "table-layout:fixed;width:100%;font-family:Segoe UI;font-style:normal;font-weight:normal;font-size:8pt;color:Black;font-charset:0"));
            viewRoot.Add(new XElement("viewtime", 217963807));
            viewRoot.Add(new XElement("linecolor", 8421504));
            viewRoot.Add(new XElement("linestyle", 3));
            viewRoot.Add(new XElement("ensuredcategoriesfield", 1));
            viewRoot.Add(new XElement("collapsestate"));
            viewRoot.Add(new XElement("rowstyle", "background-color:White;color:Black"));
            viewRoot.Add(new XElement("headerstyle", "background-color:#D3D3D3"));
            viewRoot.Add(new XElement("previewstyle"));

            //Add the arrangement node
            XElement arrangementNode = new XElement("arrangement");
            arrangementNode.Add(new XElement("autogroup", 0));
            arrangementNode.Add(new XElement("persistgroups", 1));
            arrangementNode.Add(new XElement("upgradetoconvchangenum", 1));
            arrangementNode.Add(new XElement("enablexfc", 1));
            arrangementNode.Add(new XElement("collapseclient", "0A000000"));
            arrangementNode.Add(new XElement("collapseconv"));
            arrangementNode.Add(new XElement("convoninallfolderschangenum", 1));
            viewRoot.Add(arrangementNode);

            //Multiline node
            XElement multilineNode = new XElement("multiline");
            multilineNode.Add(new XElement("gridlines", 0));
            viewRoot.Add(multilineNode);

            //Add Column nodes
            foreach (ViewProperty vp in props)
            {
                // The column id carries the "GalsarelField" prefix, while
                // AddOutlookFieldForLocation adds the same prefix itself. Both therefore end up
                // with the same field name.
                string propId = CreatePropertyId("GalsarelField" + vp.PropertyName, vp.PropertyTypeName);
                var propertyType = Outlook.OlUserPropertyType.olText;
                if (vp.PropertyTypeName == "integer")
                {
                    propertyType = Outlook.OlUserPropertyType.olInteger;
                }
                else if (vp.PropertyTypeName == "number")
                {
                    propertyType = Outlook.OlUserPropertyType.olNumber;
                }

                try
                {
                    // Metalink columns point at the fixed proptag, so no user-defined field is
                    // created for them.
                    if (vp.PropertyTypeName != "metalink")
                    {
                        AddOutlookFieldForLocation(folder, vp.PropertyName, propertyType);
                    }
                }
                catch (Exception ex)
                {
                    //Sometimes second time we will get duplicate exception.
                }

                AddColumn(viewRoot, vp.PropertyName, propertyType, propId, GetOutlookPropertyTypeName(vp.PropertyTypeName), "100");
            }

            // A groupbydefault value of 2 is used when there is no grouping. When several groups
            // are given, the last matched group's Collapsed flag alone decides between 1 and 2.
            int groupedBy = 2;

            //Add Group nodes
            if (groupBys != null && groupBys.Count > 0)
            {
                // The groupby element is added even when none of its entries match a property, so
                // it can be left empty.
                XElement groupByNode = new XElement("groupby");
                foreach (ViewPropertyGroupBy groupBy in groupBys)
                {
                    ViewProperty vp = props.Find(p => p.PropertyName == groupBy.PropertyName);
                    if (vp != null)
                    {
                        XElement orderNode = new XElement("order");

                        orderNode.Add(new XElement("heading", groupBy.PropertyName));
                        orderNode.Add(new XElement("prop", CreatePropertyId("GalsarelField" + groupBy.PropertyName, vp.PropertyTypeName)));
                        orderNode.Add(new XElement("type", GetOutlookPropertyTypeName(vp.PropertyTypeName)));
                        // Group direction comes from the Ascending flag, whereas sort entries
                        // below copy SortType as it is.
                        orderNode.Add(new XElement("sort", groupBy.Ascending ? "asc" : "desc"));

                        groupByNode.Add(orderNode);

                        groupedBy = groupBy.Collapsed ? 1 : 2;
                    }
                }
                //Add the group by node to view root.
                viewRoot.Add(groupByNode);
            }

            //Add OrderBy(sorting condition) nodes
            if (sorts != null && sorts.Count > 0)
            {
                XElement orderByNode = new XElement("orderby");


                foreach (ViewPropertySort sort in sorts)
                {
                    ViewProperty vp = props.Find(p => p.PropertyName == sort.PropertyName);
                    if (vp != null)
                    {
                        XElement order = new XElement("order");
                        order.Add(new XElement("heading", sort.PropertyName));
                        order.Add(new XElement("prop", CreatePropertyId("GalsarelField" + sort.PropertyName, vp.PropertyTypeName)));
                        order.Add(new XElement("type", GetOutlookPropertyTypeName(vp.PropertyTypeName)));
                        // SortType is written to the XML unchanged, so it has to already be a
                        // value the view XML accepts.
                        order.Add(new XElement("sort", sort.SortType));

                        orderByNode.Add(order);
                    }
                }
                //Add the OrderByNode to view root.
                viewRoot.Add(orderByNode);
            }

            //Add, group by default.
            viewRoot.Add(new XElement("groupbydefault", groupedBy));

            // Add Preview pane node
            viewRoot.Add(new XElement("previewPane", new XElement("visible", 1), new XElement("markasread", 0)));

            viewDoc.Add(viewRoot);

            return viewDoc.ToString();
        }

        private static void AddColumn(XElement parent, string displayName, Outlook.OlUserPropertyType propertyType, string propertyName, string type, string columnWidth)
        {
            const string StylePadding = "padding-left:3px;;text-align:left";
            const string editableString = "0";

            XElement column = new XElement("column");

            column.SetElementValue("prop",  propertyName);
            column.SetElementValue("heading", displayName);
            column.SetElementValue("userheading", displayName);
            column.SetElementValue("type", type);
            column.SetElementValue("width", columnWidth);
            column.SetElementValue("style", StylePadding);
            column.SetElementValue("editable", editableString);

            if (type == "float")
            {
                // Only "number" properties get this format. It shows a thousands separator and up
                // to eight decimals, so 1234.5 renders as "1,234.5".
                column.SetElementValue("format", "#,0.########");
            }

            parent.Add(column);
        }

    }
}
