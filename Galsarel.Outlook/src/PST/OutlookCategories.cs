/*
 * Keeps Outlook categories in step at two levels: the session-wide master category list, where
 * names are created, recolored or removed, and the comma-separated Categories string on single
 * mail items. The item methods each split that string on commas and trim every entry, then compare
 * names exactly and case-sensitively with List.Contains. AddCategory and RemoveCategory write the
 * string back and save the item only when the list actually changed. All three item methods catch
 * and log exceptions rather than throwing, while the session-level methods let exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsarel.Diagnostics.Client;
using Galsarel.Outlook.Interfaces;

using Galsarel.General.Interfaces;

namespace Galsarel.Outlook.PST
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    public class OutlookCategories
    {
        /// <summary>
        /// Galsarel uploaded category name in outlook.
        /// </summary>
        public static string UploadedCategory
        {
            // Built on every read from the product-name resource, so the category name follows
            // whatever that resource returns.
            get { return string.Format("Uploaded via {0}", Galsarel.General.Resources.AppStrings.Format("Generic_Product_Name")); }
        }

        /// <summary>
        /// Defines a rule to categorize SharePoint-Galsarel items.
        /// </summary>
        public static void DefineCategory(string name, Outlook.OlCategoryColor color)
        {
            var categories = HostAddIn.GetMapiSession().Categories;
            var category = categories[name];

            // A null lookup means the name is not in the master list yet; otherwise only its color
            // is updated, so repeated calls with the same name are harmless.
            if (category == null)
            {
                categories.Add(name, color);
            }
            else
            {
                category.Color = color;
            }
        }

        /// <summary>
        /// Remove Defines a rule to categorize SharePoint-Galsarel items.
        /// </summary>
        public static void RemoveCategory(string name, Outlook.OlCategoryColor color)
        {
            var categories = HostAddIn.GetMapiSession().Categories;

            // Removal is attempted only when the lookup finds the name, so a missing category is a
            // no-op.
            if (categories[name] != null)
            {
                categories.Remove(name);
            }
        }

        /// <summary>
        /// Add a Galsarel category to the given Outlook item.
        /// </summary>
        public static void AddCategory(Outlook.MailItem item, string categoryName)
        {
            if (item != null)
            {
                try
                {
                    string categories = item.Categories;
                    List<string> categoryList = new List<string>();
                    if (!string.IsNullOrWhiteSpace(categories))
                    {
                        // Example: a stored value of "Red, Blue ,Green" becomes the entries "Red",
                        // "Blue" and "Green".
                        categoryList.AddRange(categories.Split(new char[] { ',' }).Select(cat => cat.Trim()));
                    }

                    if (!categoryList.Contains(categoryName))
                    {
                        categoryList.Add(categoryName);
                        // Rejoined with a bare comma, so adding "Done" to "Red, Blue" writes back
                        // "Red,Blue,Done", dropping the original spacing.
                        categories = string.Join(",", categoryList.ToArray());

                        item.Categories = categories;
                        item.Save();
                    }
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(ex, "Categorize item failed.");
                }
            }
        }
  
        /// <summary>
        /// Removes a Galsarel category from the given Outlook item.
        /// </summary>
        public static void RemoveCategory(Outlook.MailItem item, string categoryName)
        {
            if (item != null)
            {
                try
                {
                    string categories = item.Categories;
                    List<string> categoryList = new List<string>();
                    if (!string.IsNullOrWhiteSpace(categories))
                    {
                        categoryList.AddRange(categories.Split(new char[] { ',' }).Select(cat => cat.Trim()));
                    }

                    if (categoryList.Contains(categoryName))
                    {
                        // List.Remove drops only the first match, so if the stored string held the
                        // name twice, one copy remains.
                        categoryList.Remove(categoryName);
                        categories = string.Join(",", categoryList.ToArray());
                        item.Categories = categories;
                        item.Save();
                    }
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(ex, "Categorize item failed.");
                }
            }
        }

        /// <summary>
        /// Checks if the item contains a specific category.
        /// </summary>
        public static bool ContainsCategory(Outlook.MailItem item, string categoryName)
        {
            if (item != null)
            {
                try
                {
                    string categories = item.Categories;
                    List<string> categoryList = new List<string>();
                    if (!string.IsNullOrWhiteSpace(categories))
                    {
                        categoryList.AddRange(categories.Split(new char[] { ',' }).Select(cat => cat.Trim()));
                    }
                    // The exact, case-sensitive match means "done" is not found when the item
                    // holds "Done".
                    return categoryList.Contains(categoryName);
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(ex, "Checking if item is in category failed.");
                }
            }
            // Reached for a null item or after a logged exception, so callers cannot tell a
            // failure from a missing category.
            return false;
        }
    }
}
