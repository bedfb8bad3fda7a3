using System;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using Microsoft.VisualStudio.Shell;


namespace fenvitor.VSVisioEditor
{
    public sealed partial class EditorVisio : System.Windows.Forms.UserControl
    {
        #region Members

         /// <summary>
         /// Offset in drawing units added to a shape type's drop point after each toolbar drop, so
         /// repeated drops step down and to the right instead of stacking. Three drops of the same
         /// type from (2, 4) land at (2, 4), (2.125, 3.875) and (2.25, 3.75).
         /// </summary>
         const double shapeLocationChange = 0.125;

         private AxMicrosoft.Office.Interop.VisOcx.AxDrawingControl VISIOControl;

         private System.ComponentModel.IContainer components = null;

         /// <summary>
         /// The stencil is expected next to the host executable, not next to the drawing.
         /// openObjectStencil reports a missing file without throwing.
         /// </summary>
         private string stencilPath = System.Windows.Forms.Application.StartupPath + @"\AgentServiceStencil.vss";

         /// <summary>
         /// Copied from the Visio application in SetUpVisio. Zero means message boxes may be shown;
         /// any other value suppresses the stencil warning.
         /// </summary>
         private int alertResponse = 0;

         private string applicationName = "";


         private EventSink visioEventSink;

         /// <summary>
         /// Set by Reflection from the assembly chosen in the dialog. Its Location is added as a
         /// project reference and its module name goes into the DLL property.
         /// </summary>
         System.Reflection.Assembly Assembly;

         /// <summary>
         /// Holds control names that have already been set up, so onVISIOControlVisibleChanged runs
         /// SetUpVisio only once per control.
         /// </summary>
         ArrayList VISIOControlList = new ArrayList();

         EnvDTE.ProjectItemsEvents ProjItemsEvents;

        #endregion

        #region Object Variables

         /// <summary>
         /// Default drop position for one stencil master. Positions are filled in by SetUpVisio and
         /// moved by OnObjectButtonClicked after each drop.
         /// </summary>
         private struct ObjectShapeDefault
        {
            internal string masterName;
            internal double initialLocationX;
            internal double initialLocationY;
        };

        /// <summary>
        /// Stays null until OnObjectLoad runs. SetUpVisio and OnObjectButtonClicked index it, so
        /// both depend on the Load event having fired first.
        /// </summary>
        ObjectShapeDefault[] objectShapeDefault = null;

        private Shape clickedShape = null;
        /// <summary>
        /// shapeFrom and shapeTo are fields, not locals. ModificaFile overwrites them while
        /// scanning every connector glued at both ends, so after that scan they no longer hold
        /// the connector that raised the event.
        /// </summary>
        private Shape shapeFrom = null;
        private Shape shapeTo = null;
        private System.Data.DataSet objectDataSet = null;
        #endregion

        #region Function Definition


        #region "class Override functions"

          public EditorVisio()
        {
            //
            // Required for Windows Forms Class Composition Designer support
            //
            InitializeComponent();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
         private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorVisio));
            this.VISIOControl = new AxMicrosoft.Office.Interop.VisOcx.AxDrawingControl();
            ((System.ComponentModel.ISupportInitialize)(this.VISIOControl)).BeginInit();
            this.SuspendLayout();
            // 
            // VISIOControl
            // 
            this.VISIOControl.AllowDrop = true;
            this.VISIOControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VISIOControl.Enabled = true;
            this.VISIOControl.Location = new System.Drawing.Point(0, 0);
            this.VISIOControl.Name = "VISIOControl";
            this.VISIOControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("VISIOControl.OcxState")));
            this.VISIOControl.Size = new System.Drawing.Size(780, 446);
            this.VISIOControl.TabIndex = 21;
            // 
            // EditorVisio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.VISIOControl);
            this.Name = "EditorVisio";
            this.Size = new System.Drawing.Size(780, 446);
            this.Load += new System.EventHandler(this.OnObjectLoad);
            ((System.ComponentModel.ISupportInitialize)(this.VISIOControl)).EndInit();
            this.ResumeLayout(false);

        }


        #region VISIO Control functions

        /// <summary>
        /// Loading state of a Visio file
        /// </summary>
        /// <param name="fileName"></param>
         public void OnLoadVisio(string fileName)
        {
            // The file is loaded into the control first, because SetUpVisio reads the control's
            // window and document.
            VISIOControl.Src = fileName;
            // Marking the freshly loaded document as saved keeps the load itself from counting as
            // an unsaved change.
            VISIOControl.Document.Saved = true;

            SetUpVisio();
        }

        /// <summary>
        /// Saving state of a Visio file
        /// </summary>
        /// <param name="fileName"></param>
         public void OnSaveVisio(string fileName)
        {
            // SaveAs writes to the given path. The document is then marked saved so the editor
            // does not report it as dirty.
            VISIOControl.Document.SaveAs(fileName);
            VISIOControl.Document.Saved = true;
        }

        /// <summary>
        /// Prepares the drawing window, the initial drop locations, the event sink and the stencil
        /// </summary>
         private void SetUpVisio()
        {
            // Only COM failures are handled here. They are shown according to alertResponse and
            // then rethrown, so the caller still sees that setup failed.
            try
            {
                applicationName = VISIOControl.Window.Application.Name;
                alertResponse = VISIOControl.Window.Application.AlertResponse;

                double left;
                double top;
                double width;
                double height;

                //Hide the built-in anchored windows
                for (int i = VISIOControl.Window.Windows.Count; i > 0; i--)
                {
                    Window anchoredWindow = VISIOControl.Window.Windows.get_ItemEx(i);

                    // Only windows of this type whose ID is one of the listed values are hidden.
                    // All other anchored windows keep their visibility.
                    if (anchoredWindow.Type == 6)
                    {
                        switch (anchoredWindow.ID)
                        {
                            case 1653:
                            case 1658:
                            case 1669:
                            case 1670:
                            case 1721:
                            case 1796:
                            case 1916:
                                anchoredWindow.Visible = false;
                                break;
                        }
                    }
                }

                Window drawingWindow = VISIOControl.Window;
                drawingWindow.ShowRulers = 1;
                drawingWindow.ShowPageTabs = true;
                drawingWindow.ShowScrollBars = 1;
                drawingWindow.ShowGrid = 0;
                drawingWindow.Zoom = 1.0;

                //Spread the initial drop locations across the visible area
                drawingWindow.GetViewRect(out left, out top, out width, out height);
                // Divides the visible width into (number of masters + 1) gaps, so the masters sit
                // evenly inside the view with no point on either edge. With 4 masters, left 0 and
                // width 10, the spacing is 2 and X runs 2, 4, 6, 8.
                double spacing = width / (objectShapeDefault.GetLength(0) + 1);
                double locationX = left + spacing;

                for (int k = objectShapeDefault.GetLowerBound(0); k <= objectShapeDefault.GetUpperBound(0); k++)
                {
                    objectShapeDefault[k].initialLocationX = locationX;
                    locationX += spacing;
                    // All masters share one Y. Visio's page Y grows upward, so top - height / 2 is
                    // the vertical middle of the view. With top 11 and height 8 that gives 7.
                    objectShapeDefault[k].initialLocationY = top - height / 2;
                }

                // The event sink is wired before the stencil opens and before the document is
                // marked saved, so shapes dropped later raise the handlers.
                initializeEventSink();
                openObjectStencil();

                // The window and stencil changes above must not leave the document looking
                // modified.
                VISIOControl.Document.Saved = true;
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                Utility.DisplayException("ComErrorMessage", e, alertResponse);
                throw;
            }
        }

        /// <summary>
        /// Renames the shape bound to a class file renamed in the project
        /// </summary>
        /// <param name="ProjectItem"></param>
        /// <param name="OldName"></param>
         private void ProjItemsEvents_ItemRenamed(EnvDTE.ProjectItem ProjectItem, string OldName)
        {
            string NomeFile = ProjectItem.Name;
            // Shapes store the class name without the extension. Both names are stripped of ".cs"
            // so they can be compared with the NomeOggettoUnivoco property.
            string NomeNuovo = NomeFile.Replace(".cs", "");
            string NomeVecchio = OldName.Replace(".cs", "");

            foreach (Shape shape in VISIOControl.Window.Application.ActivePage.Shapes)
            {
                string NomeLocale = null;

                // Connectors and reference shapes have no NomeOggettoUnivoco property, so they are
                // skipped.
                if (!shape.Name.StartsWith("Dynamic connector") && !shape.Name.StartsWith("Ref"))
                {
                    ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();
                    NomeLocale = NamedCustomProperty.ReadCustomProperty(shape, "NomeOggettoUnivoco", true);

                    // Every shape carrying the old name is renamed. Both the property and the
                    // visible text are updated, so they stay equal.
                    if (NomeLocale == NomeVecchio)
                    {
                        SettingACustomProperty scp = new SettingACustomProperty();
                        scp.SetCustomPropertyValue(shape, "NomeOggettoUnivoco", NomeNuovo, VisUnitCodes.visUnitsString);
                        shape.Characters.Text = NomeNuovo;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the shape bound to a class file removed from the project
        /// </summary>
        /// <param name="ProjectItem"></param>
         private void ProjItemsEvents_ItemRemoved(EnvDTE.ProjectItem ProjectItem)
        {
            string NomeFile = ProjectItem.Name;
            // Matches the file name without ".cs" against each class shape's NomeOggettoUnivoco.
            string NomeRimosso = NomeFile.Replace(".cs", "");

            foreach (Shape shape in VISIOControl.Window.Application.ActivePage.Shapes)
            {
                string NomeLocale = null;

                if (!shape.Name.StartsWith("Dynamic connector") && !shape.Name.StartsWith("Ref"))
                {
                    ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();
                    NomeLocale = NamedCustomProperty.ReadCustomProperty(shape, "NomeOggettoUnivoco", true);

                    if (NomeRimosso == NomeLocale)
                    {
                        // The shape's Visio name is kept before renaming and deleting. RemoveRef
                        // chooses its Behaviour or Knowledge path from this name's prefix.
                        string NomeSten = shape.Name;
                        shape.Name = "del";
                        shape.Delete();

                        // Runs after the shape is gone. The connectors that pointed at it are left
                        // with a single connection, which is what RemoveRef and RemoveConAppese
                        // look for.
                        RemoveRef(NomeSten, NomeLocale);
                        RemoveConAppese();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the stencil containing the objects
        /// </summary>
         private void openObjectStencil()
        {
            // A missing or unreadable stencil is not fatal. The user is warned only when
            // alertResponse is 0, and setup carries on.
            try
            {
                Utility.OpenStencil(VISIOControl, stencilPath);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                if (alertResponse == 0)
                {
                    string errorMessage = Utility.GetResourceString("MissingStencilError");
                    errorMessage += System.Environment.NewLine + stencilPath;
                    errorMessage += System.Environment.NewLine + e.Message;
                    System.Windows.Forms.MessageBox.Show(errorMessage, applicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Called when an object is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnObjectLoad(object sender, System.EventArgs e)
        {
            // Object contained in the toolbox
            objectShapeDefault = new ObjectShapeDefault[4];
            //New object
            objectShapeDefault[0].masterName = "Agent";
            // These names must match the master names in the stencil. OnObjectButtonClicked uses
            // them both to fetch the master and to look up its drop position.
            objectShapeDefault[1].masterName = "Behaviour";
            objectShapeDefault[2].masterName = "Knowledge";
            objectShapeDefault[3].masterName = "Dynamic connector";

            // Reads the XML that onAddObjectInformation later indexes by row. It must run before
            // any Agent, Behaviour or Knowledge is dropped.
            this.setUpObjectDataSet();
        }

        //Just loading XML

         private void setUpObjectDataSet()
        {
            objectDataSet = new System.Data.DataSet();
            string filename = "ObjectData.xml";

            objectDataSet.Locale = System.Globalization.CultureInfo.CurrentCulture;
            // ReadSchema takes the schema from the XML file itself, so the table layout comes from
            // that file. The file must sit in the startup folder.
            objectDataSet.ReadXml(System.Windows.Forms.Application.StartupPath + '\\' + filename, XmlReadMode.ReadSchema);
        }

        /// <summary>
        /// This event is raised when the control's visibility has been changed.
        /// Corellates with the Select Action in VDTE (that is AgentServiceDrawing.vsd gets
        /// selected in the solution explorer).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onVISIOControlVisibleChanged(object sender, System.EventArgs e)
        {
            // Setup runs the first time the control becomes visible. Adding the name afterwards
            // means a failed SetUpVisio that throws is retried on the next visibility change.
            if (VISIOControl.Visible && !VISIOControlList.Contains(VISIOControl.Name))
            {
                SetUpVisio();
                VISIOControlList.Add(VISIOControl.Name);
            }
        }

        /// <summary>
        /// Called when the VISIO control receives a On_MouseUp notification. We need to put an event handler on the Document to
        /// handle the event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventData"></param>
        public void onVISIOControlMouseUp(object sender, AxMicrosoft.Office.Interop.VisOcx.EVisOcx_MouseUpEvent eventData)
        {
            // if a right mouse button pressed and mouse pointer is over shape, we need to remember it.
            if ((eventData.button == 2) && ((eventData.keyButtonState & 8) == 0))
            {
                // Only a right-click with bit 8 of the key state clear is handled. The hit shape
                // is stored for later use.
                clickedShape = Utility.GetClickedShape(VISIOControl, eventData.x, eventData.y);
                if (clickedShape != null)
                {
                    // Cancel default action, otherwise Visio will select another shape
                    eventData.cancelDefault = true;
                }
            }
        }

        #endregion

        #region Action Shape Functions

        /// <summary>
        /// Add information relating to the total visio object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
         public void OnObjectButtonClicked(string typeObject)
        {
            // Exception handling
            if (typeObject != "Reflection")
            {

                // The button text doubles as the master name, so it must match a master in the
                // stencil exactly.
                string masterName = typeObject;

                // A missing master or any other COM failure during the drop is reported as a
                // missing master naming typeObject. It does not propagate.
                try
                {

                    //Retrieve the document
                    Document stencil = null;
                    //Retrieve the masters in question
                    Master master = null;

                    //The object in Visio
                    Shape droppedMasterInstance = null;

                    double locationX = 0;
                    double locationY = 0;
                    int i;

                    //Opening Stencil
                    stencil = Utility.OpenStencil(VISIOControl, stencilPath);
                    //Viene catturata la lavagna
                    master = stencil.Masters.get_Item(masterName);

                    //Set initial position in the workspace to drop


                    for (i = objectShapeDefault.GetLowerBound(0); i <= objectShapeDefault.GetUpperBound(0); i++)
                    {
                        // Looks up the type's current drop point. If no entry matches, the loop
                        // ends with i past the upper bound and the shape drops at (0, 0).
                        if (masterName == objectShapeDefault[i].masterName)
                        {
                            locationX = objectShapeDefault[i].initialLocationX;
                            locationY = objectShapeDefault[i].initialLocationY;
                            break;
                        }
                    }

                    // drop It

                    Page currentpage = VISIOControl.Window.PageAsObj;
                    // Drop coordinates are in page units.
                    droppedMasterInstance = currentpage.Drop(master, locationX, locationY);

                    // Modify initial drop loaction slightly so that the next dropped shape is slightly down and to the right
                    if (i <= objectShapeDefault.GetUpperBound(0))
                    {
                        objectShapeDefault[i].initialLocationX += shapeLocationChange;
                        objectShapeDefault[i].initialLocationY -= shapeLocationChange;
                    }


                    // Add custom properties to the dropped object
                    //To the shape that are not connections or links REFERENCE (REF ***) are added rows
                    if (droppedMasterInstance.Name.StartsWith("Agent") || droppedMasterInstance.Name.StartsWith("Behaviour")
                       || droppedMasterInstance.Name.StartsWith("Knowledge"))
                    {
                        AddingACustomProperty AddCusProp = new AddingACustomProperty();
                        // Creates the NomeOggettoUnivoco property that every lookup in this class
                        // matches against. The naming dialog fills it in.
                        AddCusProp.AddCustomProperty(droppedMasterInstance, "NomeLocale", "NomeOggettoUnivoco", "Nome Oggetto", VisCellVals.visPropTypeString, "@", "", true, false, "");
                        AddCusProp.AddCustomProperty(droppedMasterInstance, "TypeDescription", "TypeDescription", "Tipo", VisCellVals.visPropTypeString, "@", "", true, false, "");
                        AddCusProp.AddCustomProperty(droppedMasterInstance, "ObjectDescription", "ObjectDescription", "Info", VisCellVals.visPropTypeString, "@", "", true, false, "");

                        SettingNameObject nameDialog = new SettingNameObject(masterName, droppedMasterInstance, currentpage);
                        // Modal. The property read below decides whether the drop is kept.
                        nameDialog.ShowDialog();

                      
                        //Checking if the dialog OK button was pressed 

                        ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();
                        // After the dialog, the property holds the chosen class name.
                        string sNome = NamedCustomProperty.ReadCustomProperty(droppedMasterInstance, "NomeOggettoUnivoco", true);
                        //Cancels operation
                        if (sNome == "NomeOggettoUnivoco")
                        {
                            droppedMasterInstance.Delete();
                        }

                        else
                        {
                            //General details to be added for each type of object
                            onAddObjectInformation(droppedMasterInstance, masterName);
                            //Adding Class
                            AddClass(droppedMasterInstance);
                        }

                    }

                    //Saving file
                    VISIOControl.Document.SaveAs(VISIOControl.Src);
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    string errorMessage = Utility.GetResourceString("MissingMasterError");
                    errorMessage += System.Environment.NewLine + masterName;
                    errorMessage += System.Environment.NewLine + e.Message;
                    System.Windows.Forms.MessageBox.Show(errorMessage, applicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }


            }

            else
            {
                // "Reflection" is not a master. It opens the assembly dialog instead of dropping a
                // shape.
                Reflection();

            }
        }

        /// <summary>
        /// Adds the module containing the agent, behavior or knowledge in question
        /// </summary>
         private void Reflection()
        {
            Document stencil = null;
            Master master = null;
            Shape DroppedMasterInstance = null;

            // Every reference shape of one import is dropped at the same fixed point.
            // CenterDrawing at the end re-centres the view.
            double locationX = 3.5;
            double locationY = 3.5;

            AddingACustomProperty AddCusProp = new AddingACustomProperty();
            SettingACustomProperty setacp = new SettingACustomProperty();
            stencil = Utility.OpenStencil(VISIOControl, stencilPath);
            Page currentpage = VISIOControl.Window.PageAsObj;

            ReflectionDialog refl = new ReflectionDialog();
            if (refl.ShowDialog() != DialogResult.OK)
                return;
            string[] BaseAga = new string[4];
            // Array from the dialog: [0] is the base kind of the chosen type, [1] the shape text,
            // [2] space-separated behaviour names, [3] space-separated knowledge names.
            BaseAga = refl.ParamRef;
            this.Assembly = refl.Dll;

            //Adding Reference
            string pathAsse = Assembly.Location;

            findDTE findDTE = new findDTE();
            //Agent Dialog
            EnvDTE80.Solution2 sol = findDTE.findSolution(VISIOControl.Src);
            // Always uses the first project of the solution that owns the drawing.
            EnvDTE.Project project = sol.Projects.Item(1);
            VSLangProj.VSProject prjCs = project.Object as VSLangProj.VSProject;
            prjCs.References.Add(pathAsse);

            //The name of the file to add it to the References
            string NomeDll = Assembly.ManifestModule.Name;
            //I remove the extension (for me is useless to put the extension)
            string NomeDllPulito = NomeDll.Replace(".dll", "");

            //Create a reference in Visio based on my choice

            string masterName = "Ref" + BaseAga[0];
            //Take the mouse of this type
            master = stencil.Masters.get_Item(masterName);
            //Drop It
            DroppedMasterInstance = currentpage.Drop(master, locationX, locationY);
            //Add my shape the text that I have chosen it is shaping
            DroppedMasterInstance.Characters.Text = BaseAga[1];

            //Creates a property on my form
            AddCusProp.AddCustomProperty(DroppedMasterInstance, "DLL", "DLL", "Dll Appartenenza", VisCellVals.visPropTypeString, "@", "", true, false, "");
            // Every reference shape records the assembly name. ModificaFile turns it into "using
            // <name>;".
            setacp.SetCustomPropertyValue(DroppedMasterInstance, "DLL", NomeDllPulito, VisUnitCodes.visUnitsString);

            //If the form is an agent
            if (BaseAga[0] == "AgentTemplate")
            {
                //If I put another Reference
                if ((BaseAga[2] != "") && (BaseAga[3] != ""))
                {
                    //vector will contain all the references
                    string[] Vettore;
                    char[] sep = {' '};
                    //Everything is transformed in a single string
                    string StringaBehaviour = BaseAga[2];
            
                    //String type of behavior
                    string masterNameRef = "RefBehaviour";
                    //vector is divided based on the presence of a separator
                    Vettore = StringaBehaviour.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                    Shape BehaviourRef = null;
                    //Behaviour are created and inserted into the objects to be linked
                    for (int i = 0; i < Vettore.Length; i++)
                    {
                        //Take the mouse of this type
                        master = stencil.Masters.get_Item(masterNameRef);
                        //Drop It
                        BehaviourRef = currentpage.Drop(master, locationX, locationY);
                        //Add my shape the text that I have chosen it is shaping
                        BehaviourRef.Characters.Text = Vettore[i];
                        //Creates a property on my form
                        AddCusProp.AddCustomProperty(BehaviourRef, "DLL", "DLL", "Dll Appartenenza", VisCellVals.visPropTypeString, "@", "", true, false, "");
                        setacp.SetCustomPropertyValue(BehaviourRef, "DLL", NomeDllPulito, VisUnitCodes.visUnitsString);
                        // I create a connection between the two references
                        string masterNameCon = "Dynamic Connector";
                        master = stencil.Masters.get_Item(masterNameCon);

                        // Each behaviour reference is joined to the agent reference through a
                        // dynamic connector master.
                        BehaviourRef.AutoConnect(DroppedMasterInstance, VisAutoConnectDir.visAutoConnectDirNone, master);
                       
                    }

                    //Take the string Knowledge, analogous to the Behaviour of the grounds

                    string StringaKnowledge = BaseAga[3];
                    masterNameRef = "RefKnowledge";
                    // Taken before the array is reused for knowledge names, because it decides how
                    // knowledges are linked.
                    int NumeroBehaviour = Vettore.Length;
                    Vettore = StringaKnowledge.Split(sep, StringSplitOptions.RemoveEmptyEntries);
           
          
                    Shape KnowledgeRef = null;

                    //Instead of dropping Behaviour dropped Konwledge
                    for (int i = 0; i < Vettore.Length; i++)
                    {
                        //Take the mouse of this type
                        master = stencil.Masters.get_Item(masterNameRef);
                        //Drop It
                        KnowledgeRef = currentpage.Drop(master, locationX, locationY);
                        //Add my shape the text that I have chosen it is shaping
                        KnowledgeRef.Characters.Text = Vettore[i];

                        //Creates a property on my form
                        AddCusProp.AddCustomProperty(KnowledgeRef, "DLL", "DLL", "Dll Appartenenza", VisCellVals.visPropTypeString, "@", "", true, false, "");
                        setacp.SetCustomPropertyValue(KnowledgeRef, "DLL", NomeDllPulito, VisUnitCodes.visUnitsString);

                        // If the only behavior is to create a direct connection knowledge and behaviour

                        if (NumeroBehaviour == 1)
                        {
                            string masterNameCon = "Dynamic Connector";
                            master = stencil.Masters.get_Item(masterNameCon);

                            KnowledgeRef.AutoConnect(BehaviourRef, VisAutoConnectDir.visAutoConnectDirNone, master);
                            //If there are more references to Behaviour must know what to link
                        }
                        else
                        {

                            string[] ListRef = refl.ListRef;

                            string Corresponding = null;

                            //Determines what is the reference to the Agent Behaviour (cutting the Stun BLACK) and hides the
                            //Shape De word Behaviour
                            for (int j = 0; j < ListRef.Length; j++)
                            {
                                // Entries are expected in the form "Behaviour... | name". The part
                                // after " | " is the text of the behaviour reference shape. When
                                // several entries contain the knowledge name, the last one wins.
                                if (ListRef[j].StartsWith("Behaviour") && ListRef[j].Contains(Vettore[i]))
                                {
                                    Corresponding = ListRef[j];
                                    string[] sep1 = { " | " };
                                    string[] NomeBehaviourRef = Corresponding.Split(sep1, StringSplitOptions.None);
                                    Corresponding = NomeBehaviourRef[1];
                                }
                            }

                            //loop in which we determine what the Shape refernece of behaviour for it
                            //Creates the connection between the Behaviour and the related Knowledge

                            foreach (Shape BehaviourRefShape in VISIOControl.Window.Application.ActivePage.Shapes)
                            {
                                // Links the knowledge to every behaviour reference whose text
                                // equals the found name. If none matched, Corresponding stays null
                                // and no link is made.
                                if (BehaviourRefShape.Name.StartsWith("RefBehaviour") && BehaviourRefShape.Characters.Text == Corresponding)
                                {
                                    string masterNameCon = "Dynamic Connector";
                                    master = stencil.Masters.get_Item(masterNameCon);

                                    KnowledgeRef.AutoConnect(BehaviourRefShape, VisAutoConnectDir.visAutoConnectDirNone, master);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //If I only put the Behaviour
                    if ((BaseAga[2] != "") && (BaseAga[3] == ""))
                    {
                        //vector will contain all the references
                        string[] Vettore;
                        char[] sep = {' '};
                        //Everything is transformed in a single string
                        string StringaBehaviour = BaseAga[2];
                            //String the kind of behaviour
                            string masterNameRef = "RefBehaviour";
                        //vector is divided based on the presence of a separator
                        Vettore = StringaBehaviour.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                        Shape BehaviourRef = null;
                        //Behaviour are created and inserted into the objects to be linked
                        for (int i = 0; i < Vettore.Length; i++)
                        {
                            //Take the mouse of this type
                            master = stencil.Masters.get_Item(masterNameRef);
                            //Drop It
                            BehaviourRef = currentpage.Drop(master, locationX, locationY);
                            //Add my shape the text that I have chosen it is shaping
                            BehaviourRef.Characters.Text = Vettore[i];
                            //Creates a property on my form
                            AddCusProp.AddCustomProperty(BehaviourRef, "DLL", "DLL", "Dll Appartenenza", VisCellVals.visPropTypeString, "@", "", true, false, "");
                            setacp.SetCustomPropertyValue(BehaviourRef, "DLL", NomeDllPulito, VisUnitCodes.visUnitsString);
                            // I create a connection between the two references
                            string masterNameCon = "Dynamic Connector";
                            master = stencil.Masters.get_Item(masterNameCon);

                            BehaviourRef.AutoConnect(DroppedMasterInstance, VisAutoConnectDir.visAutoConnectDirNone, master);
                            
                        }

                    }
                }


                //If the Agent is a behavior
            }
            else if (BaseAga[0] == "Behaviour")
            {
                //I will put is another Reference of Knowledge
                if (BaseAga[2] != "")
                {
                    //String that is transformed in a vector
                    string masterNameRef = "RefKnowledge";
                    string StringaKnowledge = BaseAga[2];
                    string[] Vettore;
                    char[] sep = {' '};
                    //vector is divided by the presence of a separator
                    Vettore = StringaKnowledge.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                    Shape KnowledgeRef = null;
                    //Consists Knowledge sought
                    for (int i = 0; i < Vettore.Length; i++)
                    {
                        //Take the mouse of this type
                        master = stencil.Masters.get_Item(masterNameRef);
                        //Drop It
                        KnowledgeRef = currentpage.Drop(master, locationX, locationY);
                        //Add my shape the text that I have chosen it is shaping
                        KnowledgeRef.Characters.Text = Vettore[i];
                        //Creates a property on my form
                        AddCusProp.AddCustomProperty(KnowledgeRef, "DLL", "DLL", "Dll Appartenenza", VisCellVals.visPropTypeString, "@", "", true, false, "");
                        setacp.SetCustomPropertyValue(KnowledgeRef, "DLL", NomeDllPulito, VisUnitCodes.visUnitsString);
                        // I create a connection between the two references
                        string masterNameCon = "Dynamic Connector";
                        master = stencil.Masters.get_Item(masterNameCon);

                        KnowledgeRef.AutoConnect(DroppedMasterInstance, VisAutoConnectDir.visAutoConnectDirNone, master);
                       
                    }
                }

            }

            //allows me to make an approach itself thanks to the method CenterDrawing

            DroppedMasterInstance.CenterDrawing();
           

        }


        /// <summary>
        /// Add information relating to the reasons ULEI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
         private void onAddObjectInformation(object sender, string Type)
        {

            System.Data.DataRow[] rows = null;
            System.Data.DataRow row = null;
            SettingACustomProperty scp = null;
            System.Data.DataTable table = null;
            // The object is taken as a parameter
            Shape shape = ((Shape)(sender));
            //Choises need to add
            scp = new SettingACustomProperty();
            // TypeDescription is the value AddClass and the connection logic branch on, so it must
            // be exactly "Agent", "Behaviour" or "Knowledge".
            scp.SetCustomPropertyValue(shape, "TypeDescription", Type, VisUnitCodes.visUnitsString);

            //B choice is to create a vector which will be entered in the respective custom properties

      
            //Go to see the XML file which characteristics the various draftsmen

            table = objectDataSet.Tables[0];
            // Row order in ObjectData.xml matters: row 0 is Agent, row 1 Behaviour, row 2 any
            // other type. The table needs at least three rows.
            rows = table.Select();

            //Based on the type of object (it refers to the scp) are introduced into custom properties
            //decrizioni of the object

            if(Type == "Agent")
                row = rows[0];

            else if(Type == "Behaviour")
                row = rows[1];

            else 
                row = rows[2];



            scp.SetCustomPropertyValue(shape, "ObjectDescription", row["ObjectDescription"], VisUnitCodes.visUnitsString);
   
        }

        /// <summary>
        /// Adds the classes for the framework work
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddClass(object sender)
        {
            // Viene preso l'oggetto come parametro
            Shape shape = ((Shape)(sender));
            ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();
            //Rinomina della shape
            string NomeClasse = NamedCustomProperty.ReadCustomProperty(shape, "NomeOggettoUnivoco", true);
            // Spaces are removed so the shape name becomes a valid class and file name. "My Agent"
            // becomes "MyAgent" and "MyAgent.cs". The shape text is then set to the stripped name.
            NomeClasse = NomeClasse.Replace(" ", "");
                
            string Type = NamedCustomProperty.ReadCustomProperty(shape, "TypeDescription", true);
            
            shape.Characters.Text = NomeClasse;



            findDTE findDTE = new findDTE();
            EnvDTE80.Solution2 sol = findDTE.findSolution(VISIOControl.Src);
            // The class file is always added to the first project of the owning solution.
            EnvDTE.Project project = sol.Projects.Item(1);



            //Adding Class
            //Class staying in base choice of the type of object


                string ObjTemplate = sol.GetProjectItemTemplate("CodeFile", "CSharp");
                // Adding a file that already exists under this name fails through COM.
                // onAddObjectInfo rejects duplicate names before calling here.
                project.ProjectItems.AddFromTemplate(ObjTemplate, NomeClasse + ".cs");
                EnvDTE.ProjectItem CSharpProjItem = project.ProjectItems.Item(NomeClasse + ".cs");

                // Using lines, namespace, class and members are generated through the code model,
                // not as text, so their layout follows the code model.
                EnvDTE80.FileCodeModel2 FCM = (EnvDTE80.FileCodeModel2)CSharpProjItem.FileCodeModel;

                //Add using
                FCM.AddImport("System", -1, null);
                FCM.AddImport("System.Collections.Specialized", -1, null);
                FCM.AddImport("AgentService.Agent", -1, null);
                FCM.AddImport("AgentService.Agent.Behaviour", -1, null);
                FCM.AddImport("AgentService.Agent.Knowledge", -1, null);

                // Only behaviours get the runtime and platform usings.
                if(Type == "Behaviour")
                {
                    FCM.AddImport("AgentService.Agent.Runtime", -1, null);
                    FCM.AddImport("AgentService.Platform.MTS", -1, null);
                    FCM.AddImport("AgentService.Platform.AMS", -1, null);
                }


                //I write in the namespace project
                string NomeSoluzione = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", ".sln");


                string nomeSence = NomeSoluzione;
                //taking text name of the solution
                while (nomeSence.Contains("\\"))
                {
                 
                    IEnumerator listEnumerator = nomeSence.GetEnumerator();
                    int i = 1;
                    listEnumerator.MoveNext();
                    while (listEnumerator.Current.ToString() != @"\")
                    {
                        i += 1;
                        listEnumerator.MoveNext();
                    }
                
                    nomeSence = nomeSence.Remove(0, i);
                }

                nomeSence = nomeSence.Replace(".sln", "");

                EnvDTE.CodeNamespace nsp = FCM.AddNamespace(nomeSence, -1);

 
                EnvDTE80.CodeClass2 MyClass = ((EnvDTE80.CodeClass2)(nsp.AddClass(NomeClasse, -1, null, null,
                    EnvDTE.vsCMAccess.vsCMAccessPublic)));



                //Base class depending on the type of object

                string FatherClass = "";

                // The base class follows TypeDescription. Any value other than Agent or Behaviour
                // yields Knowledge.
                if (Type == "Agent")
                    FatherClass = "AgentTemplate";

                else if (Type == "Behaviour")
                    FatherClass = "Behaviour";

                else
                    FatherClass = "Knowledge";


          
                MyClass.AddBase(FatherClass, -1);


                //If the object is not a behavior use of the attribute

                if (Type != "Behaviour")
                {

                    // Agents and knowledges are marked Serializable. Behaviours are not.
                    EnvDTE80.CodeAttribute2 Serialized = ((EnvDTE80.CodeAttribute2)(MyClass.AddAttribute("Serializable", "", 1)));

                }

                //Adding Constructor
                EnvDTE80.CodeFunction2 con = ((EnvDTE80.CodeFunction2)(MyClass.AddFunction(NomeClasse, EnvDTE.vsCMFunction.vsCMFunctionConstructor, "", -1, EnvDTE.vsCMAccess.vsCMAccessPublic, null)));
                con.Comment = "Constructor";


                if (Type != "Behaviour")
                {
                    // The chain call is typed onto the end of the constructor header line, giving
                    // "public X() : base()".
                    EnvDTE80.EditPoint2 MyPoint = ((EnvDTE80.EditPoint2)(con.GetStartPoint(EnvDTE.vsCMPart.vsCMPartHeader).CreateEditPoint()));

                    //Adding the binder
                    MyPoint.EndOfLine();
                    MyPoint.Insert(" : base()");
                }


                //For objects behaviors and knowledge to add object creators
                if (Type == "Behaviour")
                {
                   
                    // Behaviour constructors take a name and pass it on. The text goes after the
                    // parameter, so the header reads "(string name) : base(name)".
                    con.Comment = "Constructor - TO DO: remember to add the custom parameters for initializing the objects.";
                    EnvDTE.CodeParameter ElParametro = con.AddParameter("name", "string", -1);
                    EnvDTE.EditPoint MyPoint = ElParametro.EndPoint.CreateEditPoint();

                    //Adding the binder
                    MyPoint.EndOfLine();
                    MyPoint.Insert(" : base(name)");
                }
                if (Type == "Knowledge")
                {
                 
                    con.Comment = "Constructor - TO DO: remember to add the custom parameters for initializing the objects.";
                    //Another type of constructor

                    EnvDTE80.CodeFunction2 con2 = ((EnvDTE80.CodeFunction2)(MyClass.AddFunction(NomeClasse, EnvDTE.vsCMFunction.vsCMFunctionConstructor, "", -1, EnvDTE.vsCMAccess.vsCMAccessPublic, null)));
                    con2.Comment = "Constructs a knowledge with a given name";
                    con2.AddParameter("name", "string", -1);
                    EnvDTE.CodeParameter ElParametro1 = con2.AddParameter("pMode", "PersistenceMode", -1);
                    EnvDTE.EditPoint MyPoint1 = ElParametro1.EndPoint.CreateEditPoint();

                    //Adding the binder
                    MyPoint1.EndOfLine();
                    MyPoint1.Insert(" : base(name, pMode)");

                }


                //Inheritanc objects = override initialized as methods of the Agent
                if (Type == "Agent")
                {


                    EnvDTE80.CodeFunction2 MetInitiate = ((EnvDTE80.CodeFunction2)(MyClass.AddFunction("Initiate", EnvDTE.vsCMFunction.vsCMFunctionFunction, "void", -1, EnvDTE.vsCMAccess.vsCMAccessPublic, null)));
                    MetInitiate.Comment = "Initiates the agent knowledges and behaviours.";
                    //Add the parameter to the override of Initiate
                    MetInitiate.AddParameter("factoryContent", "AgentService.Agent.Runtime.IFactoryContext", -1);
                    // Initiate, Terminate and HandleConversation are generated as overrides, so
                    // the base class must declare them virtual or abstract with these signatures.
                    MetInitiate.OverrideKind = EnvDTE80.vsCMOverrideKind.vsCMOverrideKindOverride;
                    //Adding the method termination
                    EnvDTE80.CodeFunction2 MetTerminate = ((EnvDTE80.CodeFunction2)(MyClass.AddFunction("Terminate", EnvDTE.vsCMFunction.vsCMFunctionFunction, "void", -1, EnvDTE.vsCMAccess.vsCMAccessPublic, null)));
                    MetTerminate.Comment = "Manages the termination of the agent.";
                    MetTerminate.OverrideKind = EnvDTE80.vsCMOverrideKind.vsCMOverrideKindOverride;
                    //Add the metodo by inheritance of AgentTemplate
                    EnvDTE80.CodeFunction2 MetHandleConversation = ((EnvDTE80.CodeFunction2)(MyClass.AddFunction("HandleConversation", EnvDTE.vsCMFunction.vsCMFunctionFunction, "void", -1, EnvDTE.vsCMAccess.vsCMAccessPublic, null)));
                    MetHandleConversation.Comment = "Manages an incoming conversation.";
                    MetHandleConversation.AddParameter("sender", "AgentService.Agent.Runtime.IAgentContext", -1);
                    MetHandleConversation.AddParameter("args", "AgentService.Platform.MTS.ConversationArgs", -1);
                    MetHandleConversation.OverrideKind = EnvDTE80.vsCMOverrideKind.vsCMOverrideKindOverride;
                    EnvDTE80.EditPoint2 metodF = ((EnvDTE80.EditPoint2)(MetHandleConversation.GetStartPoint(EnvDTE.vsCMPart.vsCMPartBody).CreateEditPoint()));
                    // The body gets a call to the base handler so the default handling still runs.
                    metodF.Indent(null, 3);
                    metodF.Insert("base.HandleConversation(sender, args);");

                   
                }



                //Inheritance by the Behaviour method represented by the article Body
                else if (Type == "Behaviour")
                {
                
                    //Adding the body of metodo
                    EnvDTE80.CodeFunction2 Met = ((EnvDTE80.CodeFunction2)(MyClass.AddFunction("Body", EnvDTE.vsCMFunction.vsCMFunctionFunction, "void", -1, EnvDTE.vsCMAccess.vsCMAccessPublic, null)));
                    Met.Comment = "This Method contains the business code of the behaviour.";
                    Met.OverrideKind = EnvDTE80.vsCMOverrideKind.vsCMOverrideKindOverride;

               
                }


        }

        /// <summary>
        /// Eliminates all records containing agents, behaviors and knowledge
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
         private void onRemoveObjectInformation(object sender, System.EventArgs e)
        {

            //Preso i parametri inviati siccome sono tre li invia in un vettore
            string[] param = (string[])sender;
            // param[0] is the deleted shape's Visio name and picks the branch. The meaning of the
            // other slots depends on that branch.
            string NomeSten = param[0];
            RemoveObject rimozione = new RemoveObject();
            //Quando il parametro ccorisponde a connessione nel numero 0 avrò Dynamic Connector
            // in tal caso apro il coice che mi interessa
            if (NomeSten.StartsWith("Dynamic connector"))
            {
                //Se sono link diverso da Null posso andare a modificare il codice seguente
                if (param[2] != null && param[4] != null)
                {
                    //Nompà dell'oggetto

                    string NomeLocalePartenza = param[1];

                    //Nome locale
                    string NomeLocaleArrivo = param[3];

                    //Tipo del oggeto partenza
                    string TipoPartenza = param[2];
                    //Tipo del oggetto verso il quale si punta
                    string TipoArrivo = param[4];

                    //Verifico se l'oggetto verso cui vado è un knowledge o partendo da knowledge per andare ad ocluir il codice relativo
                    // a behaviour le parti che fanno riferimento a Behaviour
                    if (TipoPartenza == "Knowledge" || TipoArrivo == "Knowledge")
                    {
                        rimozione.RemoveConnection(VISIOControl, TipoPartenza, "Knowledge", NomeLocalePartenza, NomeLocaleArrivo,
                            TipoArrivo, "[Knowledge()]", "[AgentKnowledges()]");

                    }
                    //Altrimenti Behaviour
                    else
                        rimozione.RemoveConnection(VISIOControl, TipoPartenza, "Behaviour", NomeLocalePartenza, NomeLocaleArrivo,
                                                                TipoArrivo, "[AgentBehaviours()]", "[AgentKnowledges()]");



                }

                //A volte mi succede che non venga inviato a privo i parametri e mi restituisce null, in tal caso
                //Devo andare a vedere quale oggetto era connesso a riferimento per eliminare il codice
                //che gli facva riferimento

                else if ((param[2] == null && param[4] != null) || (param[2] != null && param[4] == null))
                {
                    string NomeDic = null;
                    string NomeLocale = null;

                    if (param[2] == null)
                    {
                        NomeDic = param[3];
                        NomeLocale = param[1];
                    }
                    else
                    {
                        NomeDic = param[1];
                        NomeLocale = param[3];
                    }




                    rimozione.RemRifRef(NomeLocale, NomeDic, VISIOControl);



                }


            }
             //Se riguarda un oggetto mi devo occupare della rimozione del file della classe con le relative connessione
                //eliminare dal  file aperto
            else if (!NomeSten.StartsWith("Ref"))
            {
                //In base alla classe riempio il vettore
                string NomeLocale = param[1];

                // The class file is found by the same path convention used elsewhere: the drawing
                // path with PlatformDiagram\AgentServicePlatformFile.vsd replaced by <name>.cs.
                string PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + NomeLocale + ".cs");
                findDTE findDTE = new findDTE();

                //Check to see if the file class is open or not, if open the cliuso which then is removed from memory
                EnvDTE80.Solution2 sol = findDTE.findSolution(VISIOControl.Src);
                EnvDTE.ProjectItem PI = sol.FindProjectItem(PathDocumento);

                // If the project has no such file, neither the file nor the references are
                // touched, though the drawing is still saved below.
                if (PI != null)
                {
                    // The item is opened in text view before Delete when it is not already open.
                    if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                        PI.Open(EnvDTE.Constants.vsViewKindTextView);
                    PI.Delete();

                    // RemoveRef must run before RemoveConAppese. It reads the single-ended
                    // connectors that RemoveConAppese then deletes.
                    RemoveRef(NomeSten, NomeLocale);
                    //Remove the Refrence bound to shapes from Visio (Ref! *)

                    RemoveConAppese();
                }
            }
            //Se dovessi eliminare un connessione a riferimento mi occuoerò di eliminare la relativa connessione sulla visio o andando
            //Oltre a modificare il codice
            else if (NomeSten.StartsWith("Ref"))
            {

                Shape DaCanc1 = null;
                Shape DaCanc2 = null;
                //Shape relative to the black reference
                Shape ConRef = null;

                //Rovisito i vari shap inseriti per ricerare il riferimento aglia gente e trovarlo lo cancello mentre mi salvo
                //nome large per eliminarlo dle documento, analogamente in particolare che turni
                foreach (Shape shape in VISIOControl.Window.Application.ActivePage.Shapes)
                {
                   
                    // A connector with one end still attached to a reference shape marks that
                    // reference for deletion. If several match, the last found wins.
                    if (shape.Name.StartsWith("Dynamic connector") && shape.Connects.Count == 1 && shape.Connects.ToSheet.Name.StartsWith("Ref"))
                    {
                        DaCanc1 = shape.Connects.ToSheet;
                        DaCanc2 = shape;
                    }

                    if (shape.Name.StartsWith("Dynamic connector") && shape.Connects.Count == 1 && !shape.Connects.ToSheet.Name.StartsWith("Ref"))
                    {
                        ConRef = shape;
                    }
                }


                //Remove shapes just found 
                if (DaCanc2 != null)
                {
                    DaCanc2.Delete();
                    DaCanc1.Delete();
                }

               //Remove shape containing connections pertaining to the reference
                if (ConRef != null)
                {
                    ConRef.Delete();
                }

            }
            //After However, it is necessary to delete the draft in question
            VISIOControl.Document.SaveAs(VISIOControl.Src);
        }

        /// <summary>
        /// Remove the references to the diagram file
        /// </summary>
        /// <param name="nomeSten"></param>
         private void RemoveRef(string nomeSten, string nomeLocale)
        {
            RemoveObject rimozione = new RemoveObject();
            string PathDocumento = null;
            findDTE findDTE = new findDTE();

            EnvDTE80.Solution2 sol = findDTE.findSolution(VISIOControl.Src);

            EnvDTE.ProjectItem PI = null;

            ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();

            foreach (Shape connector in VISIOControl.Window.Application.ActivePage.Shapes)
            {

                //I control that Shapes using the dynamic connectors and which contain only one connection which are headed towards who reason
                if (connector.Name.StartsWith("Dynamic connector") && connector.Connects.Count == 1)
                {

                    Shape toSheet = null;
                    Shape fromSheet = null;
                    int NC = 0;

                    //I save the shape connected to Shape to go. In the case of a dynamic connector are considered
                    //Only the start and end (the push back).
                    foreach (Connect connect in connector.Connects)
                    {
                        toSheet = connect.ToSheet;
                    }

                    string TypeDesEn = null;
                    string NomeOG = null;

                    //Now determine what type of shape I connected and the name in the drawing

                    if (nomeSten.StartsWith("Behaviour") || nomeSten.StartsWith("Knowledge"))
                    {
                        TypeDesEn = NamedCustomProperty.ReadCustomProperty(toSheet, "TypeDescription", true);
                        NomeOG = NamedCustomProperty.ReadCustomProperty(toSheet, "NomeOggettoUnivoco", true);

                        //In case the behaviour calls the relevant file
                        if (nomeSten.StartsWith("Behaviour"))
                        {
                            // A behaviour attached to an agent is removed from that agent's
                            // AgentBehaviours attribute.
                            if (TypeDesEn == "Agent")
                            {
                                PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + NomeOG + ".cs");
                                PI = sol.FindProjectItem(PathDocumento);

                                //If the module is open to close

                                if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                                    PI.Open(EnvDTE.Constants.vsViewKindTextView);

                                //I call the code

                                rimozione.ModifyObject(PI, nomeLocale, "[AgentBehaviours()]");


                            }

                            //Otherwise the loop is executed and we check whether the behavior is connected or not
                            //There are several references

                            else
                            {
                                int VediBeh = 0;

                                // Counts how many agents the knowledge reached through the removed
                                // behaviour still hang on to. Each agent still linked to a related
                                // behaviour adds one.
                                foreach (Shape link in VISIOControl.Window.Application.ActivePage.Shapes)                            
                                {
                                    if (link.Name.StartsWith("Dynamic connector") && link.Connects.Count == 2)
                                    {

                                        NC = link.Connects.Count;

                                        foreach (Connect connect in link.Connects)
                                        {
                                            toSheet = connect.ToSheet;
                                            // For a two-ended connector, fromSheet becomes the first
                                            // sheet and toSheet the last.
                                            NC -= 1;

                                            if (NC == 1)
                                                fromSheet = toSheet;
                                        }

                                        if (!fromSheet.Name.StartsWith("Ref") && !toSheet.Name.StartsWith("Ref"))
                                        {

                                            if ((NamedCustomProperty.ReadCustomProperty(fromSheet, "TypeDescription", true) == "Behaviour" && NamedCustomProperty.ReadCustomProperty(toSheet, "NomeOggettoUnivoco", true) == NomeOG) ||
                                              (NamedCustomProperty.ReadCustomProperty(toSheet, "TypeDescription", true) == "Behaviour" && NamedCustomProperty.ReadCustomProperty(fromSheet, "NomeOggettoUnivoco", true) == NomeOG))
                                            {


                                                string NomeEliminare = null;


                                                if (NamedCustomProperty.ReadCustomProperty(fromSheet, "TypeDescription", true) == "Behaviour")
                                                    NomeEliminare = NamedCustomProperty.ReadCustomProperty(fromSheet, "NomeOggettoUnivoco", true);

                                                else
                                                    NomeEliminare = NamedCustomProperty.ReadCustomProperty(toSheet, "NomeOggettoUnivoco", true);

                                                //Ciclo in cui controllo se c'e' ne altro behaviour de connesso specifica credo a tale agente
                                                //Se ne conto non bisogna andare ad eliminare il codice

                                                foreach (Shape otherLink in VISIOControl.Window.Application.ActivePage.Shapes)
                                                {
                                                    NC = otherLink.Connects.Count;

                                                    if (NC == 2)
                                                    {
                                                        foreach (Connect connect in otherLink.Connects)
                                                        {
                                                            toSheet = connect.ToSheet;
                                                            NC -= 1;

                                                            if (NC == 1)
                                                                fromSheet = toSheet;
                                                        }

                                                        if (!fromSheet.Name.StartsWith("Ref") && !toSheet.Name.StartsWith("Ref"))
                                                        {
                                                            if ((NamedCustomProperty.ReadCustomProperty(fromSheet, "TypeDescription", true) == "Agent" && NamedCustomProperty.ReadCustomProperty(toSheet, "NomeOggettoUnivoco", true) == NomeEliminare) ||
                                                              (NamedCustomProperty.ReadCustomProperty(toSheet, "TypeDescription", true) == "Agent" && NamedCustomProperty.ReadCustomProperty(fromSheet, "NomeOggettoUnivoco", true) == NomeEliminare))
                                                                VediBeh += 1;
                                                        }
                                                    }
                                                }



                                            }
                                        }
                                    }
                                }

                                // No agent remains linked, so the knowledge is removed from the
                                // AgentKnowledges attribute of every agent on the page.
                                if (VediBeh == 0)
                                {
                                    foreach (Shape pageShape in VISIOControl.Window.Application.ActivePage.Shapes)                            
                                    {

                                        if (!pageShape.Name.StartsWith("Ref"))
                                        {
                                            if (pageShape.Name.StartsWith("Dynamic connector") == false && NamedCustomProperty.ReadCustomProperty(pageShape, "TypeDescription", true) == "Agent")
                                            {

                                                //Calling the code
                                                PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + NamedCustomProperty.ReadCustomProperty(pageShape, "NomeOggettoUnivoco", true) + ".cs");
                                                PI = sol.FindProjectItem(PathDocumento);

                                                //Chgetdese is open close
                                                if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                                                    PI.Open(EnvDTE.Constants.vsViewKindTextView);

                                                rimozione.ModifyObject(PI, NomeOG, "[AgentKnowledges()]");
                                            }
                                        }
                                    }
                                }
                            }


                        }


                        //Similarly with the knowledge use of knowledge tag
                        else
                        {
                            PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + NomeOG + ".cs");
                            PI = sol.FindProjectItem(PathDocumento);

                            if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                                PI.Open(EnvDTE.Constants.vsViewKindTextView);

                            // The deleted class is removed from the knowledge's Knowledge
                            // attribute. Agents linked to that knowledge are then updated as well.
                            rimozione.ModifyObject(PI, nomeLocale, "[Knowledge()]");


                            foreach (Shape link in VISIOControl.Window.Application.ActivePage.Shapes)
                            {
                                if (link.Name.StartsWith("Dynamic connector") && link.Connects.Count == 2)
                                {

                                    NC = link.Connects.Count;

                                    foreach (Connect connect in link.Connects)
                                    {
                                        toSheet = connect.ToSheet;
                                        NC -= 1;

                                        if (NC == 1)
                                            fromSheet = toSheet;
                                    }

                                    if (!fromSheet.Name.StartsWith("Ref") && !toSheet.Name.StartsWith("Ref"))
                                    {

                                        if ((NamedCustomProperty.ReadCustomProperty(fromSheet, "TypeDescription", true) == "Agent" && NamedCustomProperty.ReadCustomProperty(toSheet, "NomeOggettoUnivoco", true) == NomeOG) ||
                                          (NamedCustomProperty.ReadCustomProperty(toSheet, "TypeDescription", true) == "Agent" && NamedCustomProperty.ReadCustomProperty(fromSheet, "NomeOggettoUnivoco", true) == NomeOG))
                                        {


                                            string NomeEliminare = null;
                                        

                                            if (NamedCustomProperty.ReadCustomProperty(fromSheet, "TypeDescription", true) == "Agent")
                                                NomeEliminare = NamedCustomProperty.ReadCustomProperty(fromSheet, "NomeOggettoUnivoco", true);

                                            else
                                                NomeEliminare = NamedCustomProperty.ReadCustomProperty(toSheet, "NomeOggettoUnivoco", true);

                                            PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + NomeEliminare + ".cs");
                                            PI = sol.FindProjectItem(PathDocumento);

                                            if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                                                PI.Open(EnvDTE.Constants.vsViewKindTextView);

                                            //Calling the code
                                            rimozione.ModifyObject(PI, nomeLocale, "[AgentKnowledges()]");


                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Remove shapes that contain only one connection (to eliminate those lines containing weird
        /// without reason)
        /// </summary>
         private void RemoveConAppese()
        {

            int Numero = 0;

            //First I count more shapes with dynamic connections having a single connection
            foreach (Shape shape in VISIOControl.Window.Application.ActivePage.Shapes)
            {
                if (shape.Name.StartsWith("Dynamic connector") && shape.Connects.Count == 1)
                    Numero += 1;

            }

            Shape[] Mie = new Shape[Numero];
            int Con = 0;

            //In this loop we take the connections and saves all the shape
            foreach (Shape shape in VISIOControl.Window.Application.ActivePage.Shapes)
            {
                if (shape.Name.StartsWith("Dynamic connector") && shape.Connects.Count == 1)
                {
                    Mie[Con] = shape;
                    Con += 1;
                }

            }

            //Remove the shapes just found
            for (int i = 0; i < Numero; i++)
            {

                Mie[i].Delete();
            }
        }



        #endregion        


        /// <summary>
        /// Make connections directly on the drawing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
         private void OnShapeConnectedInformation(object sender, System.EventArgs e)
        {
            Shape shape = ((Shape)(sender));
            Connects connects;

            //If dynamic connector
            if (shape.Name.StartsWith("Dynamic connector"))
            {
                connects = shape.Connects;
                int nc = connects.Count;

                //If two connections modify the code
                if (nc == 2)
                    ModificaFile((sender));
            }

        }

        /// <summary>
        /// Create or modify the code depending on the connection
        /// </summary>
        /// <param name="Obj"></param>
         private void ModificaFile(object Obj)
        {
            Shape sender = (Shape)Obj;

            ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();
            Connects ConFrom;
            ConFrom = sender.Connects;
            int NC = ConFrom.Count;

            // For two connections, the first iteration brings NC to 1 and stores the first sheet
            // as shapeFrom. The second leaves shapeTo as the last sheet.
            foreach (Connect Conn in ConFrom)
            {
                shapeTo = Conn.ToSheet;
                NC -= 1;

                if (NC == 1)
                    shapeFrom = shapeTo;

            }

            string nomeOggBEH = null;
            string nomeOggKNO = null;
            string nomeOggAGE = null;
            string nomeOggDest = null;
            string TipoPartenza = null;
            string TipoArrivo = null;




            //Test to see if the connection is illegitimate (no links to link reference to protests but only class to class)

            if ((shapeFrom.Name.StartsWith("Agent") && shapeTo.Name.StartsWith("RefAgentTemplate")) || (shapeTo.Name.StartsWith("Agent") && shapeFrom.Name.StartsWith("RefAgentTemplate")))
            {
                MessageBox.Show("Not allowed operation!");
                sender.Delete();

            }

            if ((shapeFrom.Name.StartsWith("Behaviour") && shapeTo.Name.StartsWith("RefAgentTemplate")) || (shapeTo.Name.StartsWith("Behaviour") && shapeFrom.Name.StartsWith("RefAgentTemplate")))
            {
                MessageBox.Show("Not allowed operation!");
                sender.Delete();

            }
            if ((shapeFrom.Name.StartsWith("Knowledge") && shapeTo.Name.StartsWith("RefAgentTemplate")) || (shapeTo.Name.StartsWith("Knowledge") && shapeFrom.Name.StartsWith("RefAgentTemplate")))
            {
                MessageBox.Show("Not allowed operation!");
                sender.Delete();

            }

            if ((shapeFrom.Name.StartsWith("Behaviour") && shapeTo.Name.StartsWith("RefBehaviour")) || (shapeTo.Name.StartsWith("Behaviour") && shapeFrom.Name.StartsWith("RefBehaviour")))
            {
                MessageBox.Show("Not allowed operation!");
                sender.Delete();

            }

            if ((shapeFrom.Name.StartsWith("Knowledge") && shapeTo.Name.StartsWith("RefBehaviour")) || (shapeTo.Name.StartsWith("Knowledge") && shapeFrom.Name.StartsWith("RefBehaviour")))
            {
                MessageBox.Show("Not allowed operation!");
                sender.Delete();

            }

            if ((shapeFrom.Name.StartsWith("Knowledge") && shapeTo.Name.StartsWith("RefKnowledge")) || (shapeTo.Name.StartsWith("Knowledge") && shapeFrom.Name.StartsWith("RefKnowledge")))
            {
                MessageBox.Show("Not allowed operation!");
                sender.Delete();

            }

            if ((shapeFrom.Name.StartsWith("Agent") && shapeTo.Name.StartsWith("RefKnowledge")) || (shapeTo.Name.StartsWith("Agent") && shapeFrom.Name.StartsWith("RefKnowledge")))
            {
                MessageBox.Show("Not allowed operation!");
                sender.Delete();

            }

            // A behaviour linked to a knowledge reference only needs a using line for the
            // reference's assembly in the class-backed side's file.
            if ((shapeFrom.Name.StartsWith("Behaviour") && shapeTo.Name.StartsWith("RefKnowledge")) || (shapeTo.Name.StartsWith("Behaviour") && shapeFrom.Name.StartsWith("RefKnowledge")))
            {

                findDTE findDTE = new findDTE();
                EnvDTE80.Solution2 sol = findDTE.findSolution(VISIOControl.Src);

                string PathDocumento = null;
                string AssKnowl = null;
                EnvDTE.Project project = null;
                EnvDTE.ProjectItem PI = null;
                EnvDTE.Document doc = null;
                EnvDTE.TextDocument textDoc = null;
                EnvDTE80.EditPoint2 pntInBodyStart = null;
                EnvDTE.EditPoint pntInBodyStartFL = null;
                EnvDTE.TextRanges reg = null;
                bool trv = false;
                //Here open the file and add the reference where necessary

                if (shapeFrom.Name.StartsWith("Behaviour"))
                {
                    nomeOggBEH = NamedCustomProperty.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                    PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + nomeOggBEH + ".cs");
                    AssKnowl = NamedCustomProperty.ReadCustomProperty(shapeTo, "DLL", true);
                }

                else
                {
                    nomeOggKNO = NamedCustomProperty.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);
                    PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + nomeOggKNO + ".cs");
                    AssKnowl = NamedCustomProperty.ReadCustomProperty(shapeFrom, "DLL", true);
                }

                project = sol.Projects.Item(1);
                PI = sol.FindProjectItem(PathDocumento);

                //If the module is not opened to open and read
                if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                    PI.Open(EnvDTE.Constants.vsViewKindTextView);

                doc = PI.Document;
                textDoc = (EnvDTE.TextDocument)doc.Object("TextDocument");
                pntInBodyStart = (EnvDTE80.EditPoint2)textDoc.StartPoint.CreateEditPoint();

                pntInBodyStartFL = null;
                reg = null;

                // The line compared and inserted is "using <DLL>;". If the shape has no DLL value,
                // the line reads "using ;".
                string cmdF = "using " + AssKnowl + ";";

               

                //Check that the reference in question is not already present, if not, enter it immediately
                //plus at the start of file
                trv = pntInBodyStart.FindPattern(cmdF, 0, ref pntInBodyStartFL, ref reg);
                // FindPattern from the start of the file stops a second identical using from being
                // added. The new line goes after the file's first line.
                if (trv == false)
                {
                    pntInBodyStart.EndOfLine();
                    pntInBodyStart.InsertNewLine();
                    pntInBodyStart.Insert(cmdF);

                }




            }

            //Similarly if when binding the agent behaviours


            if ((shapeFrom.Name.StartsWith("Agent") && shapeTo.Name.StartsWith("RefBehaviour")) || (shapeTo.Name.StartsWith("Agent") && shapeFrom.Name.StartsWith("RefBehaviour")))
            {

                findDTE findDTE = new findDTE();
                EnvDTE80.Solution2 sol = findDTE.findSolution(VISIOControl.Src);

                string PathDocumento = null;
                string AssKnowl = null;
                EnvDTE.Project project = null;
                EnvDTE.ProjectItem PI = null;
                EnvDTE.Document doc = null;
                EnvDTE.TextDocument textDoc = null;
                EnvDTE80.EditPoint2 pntInBodyStart = null;
                EnvDTE.EditPoint pntInBodyStartFL = null;
                EnvDTE.TextRanges reg = null;
                bool trv = false;


                //Here open the file and add the reference where necessary


                if (shapeFrom.Name.StartsWith("Agent"))
                {
                    nomeOggAGE = NamedCustomProperty.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                    PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + nomeOggAGE + ".cs");
                    AssKnowl = NamedCustomProperty.ReadCustomProperty(shapeTo, "DLL", true);

                }

                else
                {
                    nomeOggBEH = NamedCustomProperty.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);
                    PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + nomeOggBEH + ".cs");
                    AssKnowl = NamedCustomProperty.ReadCustomProperty(shapeFrom, "DLL", true);

                }

                project = sol.Projects.Item(1);
                PI = sol.FindProjectItem(PathDocumento);

                //If the module is not opened to open and read
                if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                    PI.Open(EnvDTE.Constants.vsViewKindTextView);

                doc = PI.Document;
                textDoc = (EnvDTE.TextDocument)doc.Object("TextDocument");
                pntInBodyStart = (EnvDTE80.EditPoint2)textDoc.StartPoint.CreateEditPoint();

                pntInBodyStartFL = null;
                reg = null;

 
                    string cmdF = "using " + AssKnowl + ";";

               

                    //Check that the reference in question is not already present, if not, enter it immediately
                    //plus at the start of file
                    trv = pntInBodyStart.FindPattern(cmdF, 0, ref pntInBodyStartFL, ref reg);
                    if (trv == false)
                    {
                        pntInBodyStart.EndOfLine();
                        pntInBodyStart.InsertNewLine();
                        pntInBodyStart.Insert(cmdF);

                    }


            }



            //For normal links instead
            if (shapeFrom.Name.StartsWith("Ref") == false && shapeTo.Name.StartsWith("Ref") == false)
            {
                nomeOggBEH = NamedCustomProperty.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                nomeOggKNO = NamedCustomProperty.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);

                TipoPartenza = NamedCustomProperty.ReadCustomProperty(shapeFrom, "TypeDescription", true);
                TipoArrivo = NamedCustomProperty.ReadCustomProperty(shapeTo, "TypeDescription", true);

                //If the type of link in question are the same print message and delete the connection and the
                //Figure drawn
                //Link between agent Behaviour and 
                if (TipoPartenza == TipoArrivo)
                {
                    MessageBox.Show("It is not possible to connect two objects of the same type.");
                    sender.Delete();

                }

                else if ((TipoPartenza == "Agent" && TipoArrivo == "Knowledge") || (TipoPartenza == "Knowledge" && TipoArrivo == "Agent"))
                {
                    MessageBox.Show("You have connected to objects which are not linkable");
                    sender.Delete();

                }

                else
                {
                    //I connect lost figures to not feeling directional arrow
                    if ((TipoPartenza == "Behaviour" && TipoArrivo == "Agent") || (TipoPartenza == "Knowledge" && TipoArrivo == "Behaviour"))
                    {
                        Shape Scambio = shapeFrom;
                        shapeFrom = shapeTo;
                        shapeTo = Scambio;
                        nomeOggBEH = NamedCustomProperty.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                        nomeOggKNO = NamedCustomProperty.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);
                        TipoPartenza = NamedCustomProperty.ReadCustomProperty(shapeFrom, "TypeDescription", true);
                        TipoArrivo = NamedCustomProperty.ReadCustomProperty(shapeTo, "TypeDescription", true);
                    }

                    findDTE findDTE = new findDTE();
                    EnvDTE80.Solution2 sol = findDTE.findSolution(VISIOControl.Src);
                    // nomeOggBEH holds the source class after the swap, whatever its type.
                    // nomeOggKNO holds the target.
                    string PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + nomeOggBEH + ".cs");

                    EnvDTE.Project project = sol.Projects.Item(1);
                    EnvDTE.ProjectItem PI = sol.FindProjectItem(PathDocumento);

                    //Check whether the file is an open module
                    if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                        PI.Open(EnvDTE.Constants.vsViewKindTextView);

                    EnvDTE.Document doc = PI.Document;
                    EnvDTE.TextDocument textDoc = (EnvDTE.TextDocument)doc.Object("TextDocument");
                    EnvDTE80.EditPoint2 pntInBodyStart = (EnvDTE80.EditPoint2)textDoc.StartPoint.CreateEditPoint();



                    EnvDTE.EditPoint pntInBodyStartFL = null;
                    EnvDTE.EditPoint pntInBodyStartin = null;
                    EnvDTE.TextRanges reg = null;
                    bool trv = false;
                    string cmdF = null;


                    //If the connection is between agent and behavior
                    if (TipoArrivo == "Behaviour")
                    {
                        //Code of the processing module
                        trv = pntInBodyStart.FindPattern("[AgentBehaviours", 0, ref pntInBodyStartFL, ref reg);
                        if (trv)
                        {
                            cmdF = "typeof(" + nomeOggKNO + ")";
                            // The type is added only when it is not listed yet, so reconnecting
                            // the same pair never duplicates it.
                            trv = pntInBodyStartFL.FindPattern(cmdF, 0, ref pntInBodyStartin, ref reg);
                            if (trv == false)
                            {
                                pntInBodyStartFL.EndOfLine();
                                // Removes the closing ")]" of the attribute line before appending.
                                // "[AgentBehaviours(typeof(A))]" becomes
                                // "[AgentBehaviours(typeof(A), typeof(B))]". The line must end
                                // with ")]".
                                pntInBodyStartFL.Delete(-2);
                                pntInBodyStartFL.Insert(", " + cmdF + ")]");

                            }
                        }
                        else
                        {
                            trv = pntInBodyStart.FindPattern("namespace", 0, ref pntInBodyStartFL, ref reg);
                            if (trv)
                            {
                                // The first attribute goes after the line that follows
                                // "namespace", which is the brace line in the generated layout, so
                                // it lands just above the class.
                                pntInBodyStartFL.LineDown();
                                pntInBodyStartFL.EndOfLine();
                                pntInBodyStart = (EnvDTE80.EditPoint2)pntInBodyStartFL;
                                pntInBodyStart.InsertNewLine();
                                pntInBodyStart.Indent(null, 1);
                                pntInBodyStart.Insert("[AgentBehaviours(typeof(" + nomeOggKNO + "))]");
                            }
                        }

                        //Loop in which we add to all connected directly to agent through dynamics but connected to Behaviour
                        //Or Knowledge directly connected to behaviour
                        foreach (Shape link in VISIOControl.Window.Application.ActivePage.Shapes)
                        {
                            if (link.Name.StartsWith("Dynamic connector") && link.Connects.Count == 2)
                            {
                                Connects ConFrom1;
                                ConFrom1 = link.Connects;
                                NC = ConFrom1.Count;

                                foreach (Connect ConTo1 in ConFrom1)
                                {
                                    // This scan overwrites the shapeFrom and shapeTo fields.
                                    // Nothing after it relies on their earlier values.
                                    shapeTo = ConTo1.ToSheet;
                                    NC -= 1;

                                    if (NC == 1)
                                        shapeFrom = shapeTo;

                                }

                                if (shapeFrom.Name.StartsWith("Ref") == false && shapeTo.Name.StartsWith("Ref") == false)
                                {


                                    TipoPartenza = NamedCustomProperty.ReadCustomProperty(shapeFrom, "TypeDescription", true);
                                    TipoArrivo = NamedCustomProperty.ReadCustomProperty(shapeTo, "TypeDescription", true);

                                    nomeOggAGE = NamedCustomProperty.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                                    nomeOggDest = NamedCustomProperty.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);

                                    if ((TipoPartenza == "Knowledge" || TipoArrivo == "Knowledge") && (nomeOggAGE == nomeOggKNO || nomeOggDest == nomeOggKNO))
                                    {
                                        // Same edit point object, not a copy, so LineUp also moves
                                        // pntInBodyStart. The search for AgentKnowledges starts
                                        // one line above it.
                                        EnvDTE80.EditPoint2 pntInBodyStart1 = pntInBodyStart;
                                        pntInBodyStart1.LineUp();

                                        if (pntInBodyStart1.FindPattern("[AgentKnowledges", 0, ref pntInBodyStartFL, ref reg))
                                        {
                                            //If reference agent is
                                            if (TipoPartenza == "Knowledge")
                                            {
                                                trv = pntInBodyStartFL.FindPattern("typeof(" + nomeOggAGE + ")", 0, ref pntInBodyStartin, ref reg);

                                                if (trv == false)
                                                {
                                                    pntInBodyStartFL.EndOfLine();
                                                    pntInBodyStartFL.Delete(-2);
                                                    pntInBodyStartFL.Insert(", typeof(" + nomeOggAGE + "))]");
                                                }
                                            }
                                            else
                                            {
                                                trv = pntInBodyStartFL.FindPattern("typeof(" + nomeOggDest + ")", 0, ref pntInBodyStartin, ref reg);

                                                if (trv == false)
                                                {
                                                    pntInBodyStartFL.EndOfLine();
                                                    pntInBodyStartFL.Delete(-2);
                                                    pntInBodyStartFL.Insert(", typeof(" + nomeOggDest + "))]");
                                                }

                                            }

                                        }
                                        else
                                        {

                                            pntInBodyStart.EndOfLine();
                                            pntInBodyStart.InsertNewLine();
                                            pntInBodyStart.Indent(null, 1);
                                            if (TipoPartenza == "Knowledge")
                                                pntInBodyStart.Insert("[AgentKnowledges(typeof(" + nomeOggAGE + "))]");
                                            else
                                                pntInBodyStart.Insert("[AgentKnowledges(typeof(" + nomeOggDest + "))]");
                                        }
                                    }
                                }
                            }


                        }


                    }

                    else
                    {


                        // For a behaviour-knowledge link, the knowledge goes into the behaviour's
                        // Knowledge attribute, using the same append-or-create steps.
                        trv = pntInBodyStart.FindPattern("[Knowledge", 0, ref pntInBodyStartFL, ref reg);
                        if (trv)
                        {
                            cmdF = "typeof(" + nomeOggKNO + ")";
                            trv = pntInBodyStartFL.FindPattern(cmdF, 0, ref pntInBodyStartin, ref reg);
                            if (trv == false)
                            {
                                pntInBodyStartFL.EndOfLine();
                                pntInBodyStartFL.Delete(-2);
                                pntInBodyStartFL.Insert(", " + cmdF + ")]");

                            }
                        }
                        else
                        {
                            trv = pntInBodyStart.FindPattern("namespace", 0, ref pntInBodyStartFL, ref reg);
                            if (trv)
                            {
                                pntInBodyStartFL.LineDown();
                                pntInBodyStartFL.EndOfLine();
                                pntInBodyStart = (EnvDTE80.EditPoint2)pntInBodyStartFL;
                                pntInBodyStart.InsertNewLine();
                                pntInBodyStart.Indent(null, 1);
                                pntInBodyStart.Insert("[Knowledge(typeof(" + nomeOggKNO + "))]");
                            }
                        }

                        foreach (Shape link in VISIOControl.Window.Application.ActivePage.Shapes)
                        {
                            if (link.Name.StartsWith("Dynamic connector") && link.Connects.Count == 2)
                            {
                                Connects ConFrom1;
                                ConFrom1 = link.Connects;
                                NC = ConFrom1.Count;

                                foreach (Connect ConTo1 in ConFrom1)
                                {
                                    shapeTo = ConTo1.ToSheet;
                                    NC -= 1;

                                    if (NC == 1)
                                        shapeFrom = shapeTo;

                                }

                                if (shapeFrom.Name.StartsWith("Ref") == false && shapeTo.Name.StartsWith("Ref") == false)
                                {


                                    TipoPartenza = NamedCustomProperty.ReadCustomProperty(shapeFrom, "TypeDescription", true);
                                    TipoArrivo = NamedCustomProperty.ReadCustomProperty(shapeTo, "TypeDescription", true);

                                    nomeOggAGE = NamedCustomProperty.ReadCustomProperty(shapeFrom, "NomeOggettoUnivoco", true);
                                    nomeOggDest = NamedCustomProperty.ReadCustomProperty(shapeTo, "NomeOggettoUnivoco", true);

                                    // Every agent linked to this behaviour also gets the knowledge
                                    // in its own AgentKnowledges attribute.
                                    if ((TipoPartenza == "Agent" || TipoArrivo == "Agent") && (nomeOggDest == nomeOggBEH || nomeOggAGE == nomeOggBEH))
                                    {
                                        if (TipoPartenza == "Agent")
                                            PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + nomeOggAGE + ".cs");
                                        else
                                            PathDocumento = VISIOControl.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + nomeOggDest + ".cs");

                                        PI = sol.FindProjectItem(PathDocumento);

                                        //If the module is not opened to open and read
                                        if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                                            PI.Open(EnvDTE.Constants.vsViewKindTextView);

                                        doc = PI.Document;
                                        textDoc = (EnvDTE.TextDocument)doc.Object("TextDocument");
                                        pntInBodyStart = (EnvDTE80.EditPoint2)textDoc.StartPoint.CreateEditPoint();

                                        trv = pntInBodyStart.FindPattern("[AgentKnowledges", 0, ref pntInBodyStartFL, ref reg);
                                        if (trv)
                                        {
                                            trv = pntInBodyStartFL.FindPattern("typeof(" + nomeOggKNO + ")", 0, ref pntInBodyStartin, ref reg);

                                            if (trv == false)
                                            {
                                                pntInBodyStartFL.EndOfLine();
                                                pntInBodyStartFL.Delete(-2);
                                                pntInBodyStartFL.Insert(", typeof(" + nomeOggKNO + "))]");
                                            }

                                        }
                                        else
                                        {
                                            trv = pntInBodyStart.FindPattern("namespace", 0, ref pntInBodyStartFL, ref reg);
                                            if (trv)
                                            {
                                                pntInBodyStartFL.LineDown();
                                                pntInBodyStartFL.EndOfLine();
                                                pntInBodyStart = (EnvDTE80.EditPoint2)pntInBodyStartFL;
                                                pntInBodyStart.InsertNewLine();
                                                pntInBodyStart.Indent(null, 1);
                                                pntInBodyStart.Insert("[AgentKnowledges(typeof(" + nomeOggKNO + "))]");
                                            }
                                        }


                                    }
                                }
                            }
                        }



                    }

                    // Saved only after class-to-class links that were not rejected. Rejected and
                    // reference links are not saved here.
                    VISIOControl.Document.SaveAs(VISIOControl.Src);



                }
            }


        }

        /// <summary>
        /// Adds additional information to the object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
         private void onAddObjectInfo(object sender, System.EventArgs e)
        {
            Shape shape = (Shape)sender;

            ReadNamedCustomProperty namedCustomProperty = new ReadNamedCustomProperty();



            //If the connection is not for Reference
            if (shape.Name.StartsWith("Ref") == false)
            {

                //If the object is directly connected
                if (shape.Name.StartsWith("Dynamic connector") == true)
                {
                    Connects ConFrom;
                    ConFrom = shape.Connects;
                    int NC = ConFrom.Count;

                    //Check for flaws in the link
                    if (NC == 2)
                        ModificaFile((sender));
                }

                else
                {
                    //If I do not get the details of the shape off on the XML modify the value where I have made the
                    //Previous import
                    string nomeFig = namedCustomProperty.ReadCustomProperty(shape, "NomeOggettoUnivoco", true);


                    bool verTru = true;

                    //As to tests to see if they are not two objects with the same name (who would produce a tangled)
                    if (nomeFig != null)
                    {
                        //Control loop that verifies that I do not find two identical agents
                        foreach (Shape pageShape in VISIOControl.Window.Application.ActivePage.Shapes)
                        {
                            if (pageShape.Name.StartsWith("Dynamic connector") == false)
                            {

                                string otherName = namedCustomProperty.ReadCustomProperty(pageShape, "NomeOggettoUnivoco", true);
                                string pageShapeName = pageShape.Name;
                                string shapeName = shape.Name;

                                if (otherName == nomeFig && pageShapeName != shapeName)
                                {
                                    MessageBox.Show("There is another class with the same name!");

                                    //Elimination of the dummy object
                                    shape.Name = "del";
                                    shape.Delete();
                                    // Clearing the flag keeps AddClass from running on the deleted
                                    // duplicate, which the loop no longer reads.
                                    verTru = false;
                                    break;

                                }
                            }
                        }

                        if (verTru == true)
                        {

                           

                            //Adding the class After we have given the correct name
                            AddClass(shape);

                            //Saving file
                            VISIOControl.Document.SaveAs(VISIOControl.Src);

                        }
                    }

                }


            }

        }

        /// <summary>
        /// Method Invoked by the library methods
        /// </summary>
        /// <param name="typeObject"></param>
        /// <param name="corX"></param>
        /// <param name="corY"></param>
     
        public void onMouseUpEvent(string typeObject, int corX, int corY)
        {

            try
            {
                
                Document stencil = null;
                //Retrieve the masters in question
                Master master = null;

                //The object in Visio
                Shape droppedMasterInstance = null;

                double locationX = 0;
                double locationY = 0;

                //Opening Stencil
                stencil = Utility.OpenStencil(VISIOControl, stencilPath);
                //Viene catturata la lavagna corrispecodente
                master = stencil.Masters.get_Item(typeObject);

                //The cursor is taken values ​​where to drop the shape
                locationX = Convert.ToDouble(corX);
                locationY = Convert.ToDouble(corY);

                //This operation is true when dragging

               
                Page currentpage = VISIOControl.Window.PageAsObj;
                droppedMasterInstance = currentpage.Drop(master, locationX, locationY);

                // Add custom properties to the dropped object
                //To the shape, which is not a connection someone is added that REFERENCE (REF **)
                if(!droppedMasterInstance.Name.StartsWith("Dynamic connector"))
                {       
                    AddingACustomProperty AddCusProp = new AddingACustomProperty();
                    AddCusProp.AddCustomProperty(droppedMasterInstance, "NomeLocale", "NomeOggettoUnivoco", "Nome Oggetto", VisCellVals.visPropTypeString, "@", "", true, false, "");
                    AddCusProp.AddCustomProperty(droppedMasterInstance, "TypeDescription", "TypeDescription", "Tipo", VisCellVals.visPropTypeString, "@", "", true, false, "");
                    AddCusProp.AddCustomProperty(droppedMasterInstance, "ObjectDescription", "ObjectDescription", "Info", VisCellVals.visPropTypeString, "@", "", true, false, "");
                    AddCusProp.AddCustomProperty(droppedMasterInstance, "Code", "Code", "Codice C#", VisCellVals.visPropTypeString, "@", "", true, false, "");

                    SettingNameObject nameDialog = new SettingNameObject(typeObject, droppedMasterInstance, currentpage);
                    nameDialog.ShowDialog();

                    // The property still holds its row name when the dialog was cancelled
                    ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();
                    if (NamedCustomProperty.ReadCustomProperty(droppedMasterInstance, "NomeOggettoUnivoco", true) == "NomeOggettoUnivoco")
                        droppedMasterInstance.Delete();
                    else
                    {
                        //General details to be added for each type of object
                        onAddObjectInformation(droppedMasterInstance, typeObject);
                        //Adding Class
                        AddClass(droppedMasterInstance);
                    }
                }  

                //Saving file
                 VISIOControl.Document.SaveAs(VISIOControl.Src);
                
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                string errorMessage = Utility.GetResourceString("MissingMasterError");
                errorMessage += System.Environment.NewLine + typeObject;
                errorMessage += System.Environment.NewLine + e.Message;
                System.Windows.Forms.MessageBox.Show(errorMessage, applicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }


        }

        #endregion Events
    }
}
