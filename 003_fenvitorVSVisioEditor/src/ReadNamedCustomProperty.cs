using System;
using Microsoft.Office.Interop.Visio;
using System.Diagnostics;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Reads a Shape Data row looked up by universal name.
    /// </summary>
    public class ReadNamedCustomProperty
    {
        public ReadNamedCustomProperty()
        {

        }

        /// <summary>
        /// Reads the value of a Custom Property of a shape
        /// </summary>
        /// <param name="customPropertyShape">the shape which contains the Custom Property</param>
        /// <param name="rowNameU">the Universal Name of the Custom Property</param>
        /// <param name="asResultString">True reads the value as its result string, False the formula
        /// that gives it</param>
        /// <returns>the value, or null when the shape has no such row</returns>
        public string ReadCustomProperty(Shape customPropertyShape, string rowNameU, bool asResultString)
        {
            Cell cell;
            try
            {
                if (customPropertyShape.get_CellExistsU("Prop." + rowNameU, (short)VisExistsFlags.visExistsAnywhere) == 0)
                {
                    return null;
                }
                cell = customPropertyShape.CellsU["Prop." + rowNameU];
                return asResultString ? cell.get_ResultStr(VisUnitCodes.visNoCast) : cell.FormulaU;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
        }
    }
}
