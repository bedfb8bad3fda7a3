/*
 * Turns any text into a quoted Visio formula string literal by doubling each embedded quote and
 * then wrapping the whole in quotes.
 */
using System;
using Microsoft.Office.Interop.Visio;
using System.Diagnostics;

namespace fenvitor.VSVisioEditor
{
    public class StringToFormulaString
    {
        public StringToFormulaString()
        {

        }

        public string StringToFormulaForString(string inputValue)
        {
            string returnValue = "";
            string aQuote = "\"";
            string aDoubleQuote = "\"\"";
            try
            {
                // Null becomes empty, so null input yields a pair of quotes; input a"b becomes
                // "a""b" after both steps.
                returnValue = inputValue ?? string.Empty;
                returnValue = returnValue.Replace(aQuote, aDoubleQuote);
                returnValue = aQuote + returnValue + aQuote;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
            return returnValue;
        }
    }
}
