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
        /// The pair fields are kept between iterations and between calls. Each message pairs
        /// the two connects of one connector.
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
                
                foreach (Shape shape in pageToWalk.Shapes) // each shape in a page
                {
                    // Shapes with any other name are treated as connectors, and their Connects
                    // give the shapes they are glued to. "Agent.2" is an Agent too.
                    
                    // a shape that is not an Agent, a Behavior or a Knowledge
                    if (!shape.Name.StartsWith("Agent") && !shape.Name.StartsWith("Behaviour") && !shape.Name.StartsWith("Knowledge"))
                    {
                        // the Connections rotator for this shape
                        Connects linkTo = shape.Connects;
                        int numOfLinkToCount = 0;

                        // each connect rope ends to wrong shapes
                        foreach (Connect ltTo in linkTo)
                        {
                            shapeTo = ltTo.ToSheet;

                            // The first connect of each pair gives shapeFrom, the second closes
                            // the pair; an odd last connect closes none.
                            ++numOfLinkToCount; // increase the shapeTo / shapeFrom count by one

                            if (numOfLinkToCount == 1)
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
                        string ONU = rncp.ReadCustomProperty(shape, "NomeOggettoUnivoco", true);
                        string ShapeType = rncp.ReadCustomProperty(shape, "TypeDescription", true);

                        MessageBox.Show("Oggetto " + ONU + " di Tipo " + ShapeType);

                    }
                }

                // The page-level Connects are paired per connector (its connects come one after
                // the other), independent of the per-shape pass; a connector glued at one end
                // closes no pair.
                Connects pageConnection = pageToWalk.Connects;
                string lastFrom = null;
                int numberCONN = 0;

                foreach (Connect con in pageConnection)
                {
                    string fromShapeName = con.FromSheet.Name;
                    shapeTo = con.ToSheet;

                    numberCONN = fromShapeName == lastFrom ? ++numberCONN : 1;
                    lastFrom = fromShapeName;

                    if (numberCONN == 1)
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
