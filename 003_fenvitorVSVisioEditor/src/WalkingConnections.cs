using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using AgentService;
using System.Diagnostics;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Lists Agent, Behavior and Knowledge shapes and the pairs of shapes joined by connectors,
    /// using one message box per item.
    /// </summary>
    public class WalkingConnections
    {
        #region Private members
        /// <summary>
        /// The pair fields are kept between iterations and between calls. Each message uses
        /// whatever they hold when the count reaches 2.
        /// </summary>
        Shape shapeFrom;
        Shape shapeTo;
        #endregion

        public WalkingConnections()
        {
           
        }

        public void ShowPageConnections(Page pageToWalk)
        {
            if (pageToWalk == null)
            {
                return;
            }

            ReadNamedCustomProperty rncp = new ReadNamedCustomProperty();

            try
            {
                
                foreach (Shape obj in pageToWalk.Shapes) // each shape in a page
                {
                    // Shapes with any other name are treated as connectors, and their Connects
                    // give the shapes they are glued to. The comparison is exact on the name.
                    Shape theObj = obj as Shape;
                    
                    // a shape that is not an Agent, a Behavior or a Knowledge
                    if (theObj.Name != "Agent" && (theObj.Name != "Behaviour") && (theObj.Name != "Knowledge"))
                    {
                        // the Connections rotator for this shape
                        Connects linkTo = theObj.Connects;
                        int numOfLinkTo = linkTo.Count;
                        int numOfLinkToCount = 0;

                        // each connect rope ends to wrong shapes
                        foreach (Connect ltTo in linkTo)
                        {
                            shapeTo = ltTo.ToSheet;

                            // Parity pairs consecutive connects. With 2 connects, the first pass
                            // leaves 1 (odd), so shapeFrom takes the first target. The second pass
                            // leaves 0 and the count reaches 2, so the message pairs first and
                            // second.
                            numOfLinkTo = --numOfLinkTo; // reduce the links to count by one 
                            numOfLinkToCount = ++numOfLinkToCount; // increase the shapeTo / shapeFrom count by one

                            if ((numOfLinkTo % 2) != 0)
                                shapeFrom = shapeTo;

                            if (numOfLinkToCount == 2)
                            {
                                string NomeDal = rncp.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                                string NomeAl = rncp.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);

                                MessageBox.Show(NomeDal + " E' Cononnesso con " + NomeAl);

                                // The count is reset so the next two connects form a new pair.
                                numOfLinkToCount = 0;
                            }
                        }
                    }
                    else
                    {
                        // an Agent, a Behavior or a Knowledge shape
                        string ONU = rncp.ReadCustomProperty(obj, "NomeOggettoUnivoco", true);
                        string ShapeType = rncp.ReadCustomProperty(obj, "TypeDescription", true);

                        MessageBox.Show("Oggetto " + ONU + " di Tipo " + ShapeType);

                    }
                }

                // The page-level Connects are paired by the same countdown parity as above,
                // independent of the per-shape pass.
                Connects pageConnection = pageToWalk.Connects;
                int nummer = pageConnection.Count;
                int numberCONN = 0;

                foreach (Connect con in pageConnection)
                {
                    string fromShapeName = con.FromSheet.Name.ToString();
                    string toShapeName = con.ToSheet.Name.ToString();
                    shapeTo = con.ToSheet;

                    nummer = --nummer;
                    numberCONN = ++numberCONN;

                    if ((nummer % 2) != 0)
                    {
                        shapeFrom = shapeTo;
                    }

                    if (numberCONN == 2)
                    {
                        string NomeDal = rncp.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                        string NomeAl = rncp.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);
                        MessageBox.Show("Hai connesso " + NomeDal + " Con " + NomeAl);
                        numberCONN = 0;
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
