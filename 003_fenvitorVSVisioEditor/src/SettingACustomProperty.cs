using System;
using System.Windows.Forms;
using AgentService;
using Microsoft.Office;
using Microsoft.Office.Interop.Visio;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Globalization;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Writes formulas or values into existing Shape Data rows, which are looked up by universal
    /// name.
    /// </summary>
    public class SettingACustomProperty
    {

        public SettingACustomProperty()
        {

        }

        /// <summary>
        /// Sets the formula which creates the value for a Custom Property in an Agent Shape
        /// </summary>
        /// <param name="customPropertyShape">VisIO object of an Custom Property declared</param>
        /// <param name="rowNameU">Universal Name IE NomeOggettoUnivoco</param>
        /// <param name="universalSyntaxFormula">Universal Syntax Formula</param>
        public void SetCustomPropertyFormula(Microsoft.Office.Interop.Visio.Shape customPropertyShape,
                                            string rowNameU, string universalSyntaxFormula)
        {
            Cell cell;
            Microsoft.Office.Interop.Visio.Application app;

            // Null arguments return silently, while empty strings throw below. A skipped call
            // gives the caller no signal.
            if (customPropertyShape == null || rowNameU == null || universalSyntaxFormula == null)
            {
                return;
            }

            app = customPropertyShape.Application;
            try
            {
                if (rowNameU.Length == 0)
                {
                    // Empty strings are reported as ArgumentNullException. The catch below logs
                    // the exception and rethrows it.
                    throw new ArgumentNullException("rowNameU", "Zero length string input.");
                }
                if (universalSyntaxFormula.Length == 0)
                {
                    throw new ArgumentNullException("universalSyntaxFormula", "Zero length string input.");
                }

                // Attempt to find the cell specified by the universal name for the property
                if (customPropertyShape.get_CellExistsU("Prop." + rowNameU, (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    // An AlertResponse of 0 means Visio is showing alerts. Only then is a message
                    // box raised; in either case the method returns without setting anything.
                    if (app.AlertResponse == 0)
                    {                       
                        MessageBox.Show("This shape does not have a custom property" +
                                "\r\nwith the universal name '" + rowNameU + "'.");                                          
                    }
                    // The formula set below is in universal syntax through FormulaU, so it is
                    // parsed the same way in any Visio language.
                    return;
                }

                // Retrieve a cell object for the custom properties in the shape
                // specified by the universal name
                cell = customPropertyShape.CellsU["Prop." + rowNameU];

                // Set the formula of the Custom Property
                cell.FormulaU = universalSyntaxFormula;

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sets the actual Custom Property value.
        /// </summary>
        /// <param name="customPropertyShape">the shape which contains the Custom Property</param>
        /// <param name="rowNameU">the Universal Name of the Custom Property </param>
        /// <param name="propertyValue">the property value as a string, as the value will be
        /// entered into a string cell object</param>
        /// <param name="units">enumeration undefined most time zero</param>
        public void SetCustomPropertyValue(Microsoft.Office.Interop.Visio.Shape customPropertyShape,
                                            string rowNameU, object propertyValue, VisUnitCodes units)
        {
            Microsoft.Office.Interop.Visio.Application app;
            Cell cell;
            StringValueInCell valueInCell;
            // A null value is ignored rather than clearing the cell.
            if (customPropertyShape == null || propertyValue == null || rowNameU == null)
            {
                return;
            }

            app = customPropertyShape.Application;
            try
            {
                if (rowNameU.Length == 0)
                {
                    throw new ArgumentNullException("rowNameU", "Zero length string input.");
                }

                // Attempt to find the cell specified by the universal name for the property
                if (customPropertyShape.get_CellExistsU("Prop." + rowNameU, (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    // A missing row shows a message when alerts are on. It never throws and never
                    // creates the row.
                    if (app.AlertResponse == 0)
                    {
                        MessageBox.Show("This shape does not have a Custom Property" +
                                "\r\nwith the universal name '" + rowNameU + "'.");
                    }
                }
                else
                {
                    // Retrieve a cell object for the custom properties in the shape
                    // specified by the universal name
                    cell = customPropertyShape.CellsU["Prop." + rowNameU];

                    // visNoCast and the string units write it as a string through StringValueInCell. Any other
                    // unit converts it to a number with the invariant culture, so "2.5" becomes
                    // 2.5 in any locale. A non-numeric value throws FormatException, which is
                    // rethrown.
                    if (units == VisUnitCodes.visNoCast || units == VisUnitCodes.visUnitsString || units == VisUnitCodes.visNUMUnitsTextString)
                    {
                        valueInCell = new StringValueInCell();
                        valueInCell.SetCellValueToString(cell, propertyValue.ToString());
                    }
                    else
                    {
                        cell.set_Result(units, Convert.ToDouble(propertyValue, CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
        }
    }
}
