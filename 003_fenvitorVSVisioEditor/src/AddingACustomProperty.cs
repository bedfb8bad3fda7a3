using System;
using Microsoft.Office.Interop.Visio;
using System.Diagnostics;
using System.Globalization;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Helper that creates a new Shape Data row and fills all of its cells in one call.
    /// </summary>
    public class AddingACustomProperty
    {
        public AddingACustomProperty()
        {

        }
        /// <summary>
        /// Add a Custom Property to a Shape with a single call passing all information needed to create
        /// the Custom Property
        /// </summary>
        /// <param name="addedToShape">Visio Shape class can not be null</param>
        /// <param name="localRowName">local language row name required can not be null</param>
        /// <param name="rowNameU">optional universal language row name, null or empty for the local name</param>
        /// <param name="labelName">the label for the prompt can not be null</param>
        /// <param name="format">takes a format string, either a record format or a unit or a unit format pair</param>
        /// <param name="sortKey">if set it determines where the row is shown on the visible list of the user interface.</param>
        /// <param name="prompt"> this value is placed into the Description cell (the orginal name for this Cell)
        /// and appears as a label next to the Value data entry form in the Custom Properties dialog box. </param>
        /// <param name="propType"> the VisCellVals type of custom property that the row should contain, can not be null</param>
        /// <param name="askOnDrop"> If set to True the row appears on the Shape Data form every time the shape is dropped.
        /// Default value false</param>
        /// <param name="hidden"> If True the row does not appear on the Shape Data form
        /// but appears in the Custom Properties& Values dialog box. Default value is false.</param>
        /// <returns>Return True if all Cells are set for a custom property or False.
        /// On Error an Exception is thrown, catch exception to find error cause.</returns>
        public bool AddCustomProperty(Shape addedToShape, string localRowName, string rowNameU, string labelName,
                    VisCellVals propType, string format, string prompt, bool askOnDrop, bool hidden, string sortKey)
        {
            Cell newCell;
            short idx;
            StringValueInCell valueInCell;
            bool returnValue = false;
            // A null shape returns false without throwing. The other arguments are not checked
            // here, so problems with them show up as exceptions from the Visio calls below.
            if(addedToShape == null )
            {
                return false;
            }
            try
            {
                valueInCell = new StringValueInCell();
                // The new row's index addresses every cell written below, so the row must be added
                // before any of them are set.
                idx = addedToShape.AddNamedRow((short)VisSectionIndices.visSectionProp, localRowName, 0);
                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsPrompt];
                valueInCell.SetCellValueToString(newCell, prompt);

                // The universal row name is changed only when it is non-empty and differs from the
                // local name.
                if (rowNameU != null && rowNameU != localRowName && rowNameU.Length > 0)
                {
                    newCell.RowNameU = rowNameU;
                }
                
                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsLabel];
                valueInCell.SetCellValueToString(newCell, labelName);

                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsFormat];
                valueInCell.SetCellValueToString(newCell, format);

                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsSortKey];
                valueInCell.SetCellValueToString(newCell, sortKey);

                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsType];
                // The type is written as its numeric value with the invariant culture, so the cell
                // gets plain digits whatever the user's locale.
                valueInCell.SetCellValueToString(newCell, ((short)propType).ToString(CultureInfo.InvariantCulture));

                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsInvisible];
                // bool.ToString gives "True" or "False" here.
                valueInCell.SetCellValueToString(newCell, hidden.ToString(CultureInfo.InvariantCulture));

                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsAsk];
                valueInCell.SetCellValueToString(newCell, askOnDrop.ToString(CultureInfo.InvariantCulture));

                // Set the value of the Custom Property to its Universal name (the local name when
                // none is given)
                newCell = addedToShape.CellsSRC[(short)VisSectionIndices.visSectionProp, idx, (short)VisCellIndices.visCustPropsValue];
                valueInCell.SetCellValueToString(newCell, newCell.RowNameU);

                returnValue = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                // The exception is logged and then rethrown. False is returned only for a null
                // shape.
                throw;
            }
            return returnValue;
        }
    }
}
