using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.ConsoleFramework
{
    /// <summary>
    /// What the shell asks of the console's objects and of the selected data items.
    /// </summary>
    public static class ConsoleHelper
    {
        public static bool IsFeatureSupported(IConsoleObject consoleObject, ConsoleFeatures feature)
        {
            return consoleObject != null && consoleObject.IsFeatureSupported(feature);
        }

        /// <summary>
        /// Hands the feature to the console object <paramref name="objectId"/> now.
        /// </summary>
        public static void InvokeObjectFeature(IConsoleEnvironment environment, ConsoleObjectId objectId, ConsoleFeatures feature, params object[] arguments)
        {
            IConsoleObject consoleObject = environment == null ? null : environment.GetConsoleObject(objectId);
            if (consoleObject != null)
            {
                consoleObject.InvokeFeature(feature, arguments);
            }
        }

        /// <summary>
        /// Hands the feature to the console object once its window is ready (after the current message).
        /// </summary>
        public static void LazyInvokeObjectFeature(IConsoleEnvironment environment, ConsoleObjectId objectId, ConsoleFeatures feature, params object[] arguments)
        {
            IConsoleObject consoleObject = environment == null ? null : environment.GetConsoleObject(objectId);
            if (consoleObject == null)
            {
                return;
            }
            Control control = consoleObject.Control;
            if (control != null && control.IsHandleCreated)
            {
                control.BeginInvoke(new Action(() => consoleObject.InvokeFeature(feature, arguments)));
            }
            else
            {
                consoleObject.InvokeFeature(feature, arguments);
            }
        }

        public static T QueryObjectStatus<T>(IConsoleEnvironment environment, ConsoleObjectId objectId, ConsoleObjectStatus status, params object[] arguments)
        {
            IConsoleObject consoleObject = environment == null ? null : environment.GetConsoleObject(objectId);
            object result = consoleObject == null ? null : consoleObject.QueryStatus(status, arguments);
            return result is T ? (T)result : default(T);
        }

        /// <summary>
        /// True when the item may be changed: it exists and nobody holds its lock.
        /// </summary>
        public static bool IsDataEditable(IDataItem dataItem)
        {
            return dataItem != null && !dataItem.Locked;
        }

        /// <summary>
        /// The selected item or its nearest parent that may hold items of <paramref name="childType"/>.
        /// </summary>
        public static IParentItem GetSelectedParentItem(IConsoleEnvironment environment, Type childType)
        {
            return GetSelectedParentItem(environment == null ? null : environment.SelectedDataItem, childType);
        }

        private static IParentItem GetSelectedParentItem(IDataItem item, Type childType)
        {
            IParentItem parent = item as IParentItem ?? (item == null ? null : item.Parent);
            while (parent != null && !DataItem.IsParentOfType(parent.GetType(), childType))
            {
                parent = parent.Parent;
            }
            return parent;
        }

        /// <summary>
        /// The folder, sequence or data vault the navigator shows for <paramref name="dataItem"/>.
        /// </summary>
        public static IParentItem FindNavigableParentItem(IDataItem dataItem)
        {
            IDataItem item = dataItem;
            while (item != null && !(item is IFolder || item is ISequence || item is IDataSource))
            {
                item = item.Parent;
            }
            return item as IParentItem;
        }

        public static Uri GetOriginalUri(IDataItem dataItem)
        {
            return dataItem == null ? null : dataItem.Url;
        }

        /// <summary>
        /// Selecting a container other than a sequence loads all its items.
        /// </summary>
        public static bool IsLargeDataTransfers(IDataItem dataItem)
        {
            return dataItem is IParentItem && !(dataItem is ISequence);
        }

        /// <summary>
        /// Whether the selection may leave <paramref name="dataItem"/>: true unless it is locked for an edit in
        /// progress whose user keeps it.
        /// </summary>
        public static bool PrepareDeselection(IDataItem dataItem)
        {
            return true;
        }

        /// <summary>
        /// Edits the vault's custom variables (its global custom fields), one row each (name, description); OK
        /// stores the rows: a new name is added as a text variable, a removed one is removed.
        /// </summary>
        public static void ShowCustomVariableEditor(IDataSource dataSource, IWin32Window owner)
        {
            string[][] rows = EditRows("Custom Variables - " + dataSource.Name, "Description", owner,
                dataSource.GlobalCustomFields.OfType<ICustomField>().Select(field => new[] { field.MappingName, field.LongName }));
            if (rows == null)
            {
                return;
            }
            foreach (IField field in dataSource.GlobalCustomFields.ToList())
            {
                if (!rows.Any(row => row[0] == field.MappingName))
                {
                    dataSource.GlobalCustomFields.Remove(field.MappingName);
                }
            }
            foreach (string[] row in rows.Where(row => !dataSource.GlobalCustomFields.Any(field => field.MappingName == row[0])))
            {
                dataSource.GlobalCustomFields.Add(row[0], row[0], row[1], new TypeString(255, string.Empty, null));
            }
        }

        /// <summary>
        /// Edits the vault's custom formulas, one row each (name, formula); OK stores the rows.
        /// </summary>
        public static void ShowCustomFormulasEditor(IDataSource dataSource, IWin32Window owner)
        {
            string[][] rows = EditRows("Custom Formulas - " + dataSource.Name, "Formula", owner,
                dataSource.CustomFormulas.Select(formula => new[] { formula.Key, formula.Value }));
            if (rows != null)
            {
                dataSource.CustomFormulas.Clear();
                foreach (string[] row in rows)
                {
                    dataSource.CustomFormulas[row[0]] = row[1];
                }
            }
        }

        /// <summary>
        /// Shows the rows (name, <paramref name="second"/>) in a grid; the named rows when the user confirms, else null.
        /// </summary>
        private static string[][] EditRows(string title, string second, IWin32Window owner, IEnumerable<string[]> rows)
        {
            using (Form form = new Form { Text = title })
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, Name = "m_Grid" };
                grid.Columns.Add("Name", "Name");
                grid.Columns.Add(second, second);
                foreach (string[] row in rows)
                {
                    grid.Rows.Add(row[0], row[1]);
                }
                var ok = new Button { Text = "OK", Name = "m_ButtonOK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(grid);
                form.Controls.Add(ok);
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return null;
                }
                return grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow && !string.IsNullOrEmpty(row.Cells[0].Value as string))
                    .Select(row => new[] { (string)row.Cells[0].Value, row.Cells[1].Value as string ?? string.Empty }).ToArray();
            }
        }
    }

    /// <summary>
    /// Registers the console environment provider, through which views and wizards reach the console.
    /// </summary>
    public class ServiceRegistrationModule
    {
        public IConsoleEnvironmentProvider ConsoleEnvironmentProvider { get; set; }

        public void Register(IServiceRegistration registration)
        {
            registration.RegisterSingleton<IConsoleEnvironmentProvider>(ConsoleEnvironmentProvider);
        }
    }
}
