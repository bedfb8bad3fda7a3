using System;
using Microsoft.Office.Interop.Visio;
using System.Diagnostics;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Writes a string into a cell as a string formula.
    /// </summary>
    public class StringValueInCell
    {
        public StringValueInCell()
        {

        }

        /// <summary>
        /// Sets the cell's formula to the string, quoted as StringToFormulaString quotes it
        /// </summary>
        /// <param name="formulaCell">the cell to write</param>
        /// <param name="newValue">the string, null is written as an empty string</param>
        public void SetCellValueToString(Cell formulaCell, string newValue)
        {
            try
            {
                StringToFormulaString formulaString = new StringToFormulaString();
                formulaCell.FormulaU = formulaString.StringToFormulaForString(newValue);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
        }
    }
}
