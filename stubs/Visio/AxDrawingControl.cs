// Stands in for Visio's drawing ActiveX control and its wrapper (AxMicrosoft.Office.Interop.VisOcx): a plain WinForms control
// over the stand-in drawing, painting each shape as a box with its text and each connector as a line.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Visio = Microsoft.Office.Interop.Visio;

namespace AxMicrosoft.Office.Interop.VisOcx
{
    public delegate void EVisOcx_MouseUpEventHandler(object sender, EVisOcx_MouseUpEvent e);

    public class EVisOcx_MouseUpEvent
    {
        public int button;
        public int keyButtonState;
        public double x;
        public double y;
        public bool cancelDefault;
        public EVisOcx_MouseUpEvent(int button, int keyButtonState, double x, double y)
        {
            this.button = button;
            this.keyButtonState = keyButtonState;
            this.x = x;
            this.y = y;
        }
    }

    public class AxDrawingControl : Control, ISupportInitialize
    {
        readonly Visio.Application application = new Visio.Application();
        string src = "";

        public AxDrawingControl()
        {
            // The drawing window with its anchored windows (shape data, pan and zoom, size and position).
            Window = new Visio.Window(application, this, 1, 0, new Visio.Window(application, null, 6, 1658),
                new Visio.Window(application, null, 6, 1653), new Visio.Window(application, null, 6, 1670));
            application.Documents.SetDrawing(new Visio.Document(application, ""));
            application.changed = Invalidate;
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public event EVisOcx_MouseUpEventHandler MouseUpEvent;
        public Visio.Window Window { get; }
        public Visio.Document Document { get { return application.Documents.drawing; } }
        public AxHost.State OcxState { get; set; }

        /// <summary>Setting it loads that drawing (Windows path; an empty file is an empty drawing).</summary>
        public string Src
        {
            get { return src; }
            set
            {
                application.Documents.SetDrawing(string.IsNullOrEmpty(value) ? new Visio.Document(application, "") : Visio.Document.Open(application, value));
                src = value;
                Invalidate();
            }
        }

        /// <summary>User gesture: a mouse button released at a page point (inches); gives back cancelDefault.</summary>
        public new bool MouseUp(int button, int keyButtonState, double x, double y)
        {
            EVisOcx_MouseUpEvent e = new EVisOcx_MouseUpEvent(button, keyButtonState, x, y);
            if (MouseUpEvent != null) MouseUpEvent(this, e);
            return e.cancelDefault;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int button = e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 2 : e.Button == MouseButtons.Middle ? 16 : 0;
            int keys = ((ModifierKeys & Keys.Shift) != 0 ? 4 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 8 : 0);
            double scale = 96 * Window.Zoom;
            MouseUp(button, button | keys, e.X / scale, Visio.Page.Height - e.Y / scale);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float scale = (float)(96 * Window.Zoom);
            Func<Visio.Shape, string, string, PointF> at = (s, x, y) => new PointF((float)s.N(x) * scale, (float)(Visio.Page.Height - s.N(y)) * scale);
            StringFormat centred = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            // Connectors first, so that the boxes they join are drawn over their ends.
            foreach (Visio.Shape s in Document.page.shapes.OrderBy(x => !x.cells.ContainsKey("BeginX")))
            {
                if (s.cells.ContainsKey("BeginX"))
                {
                    PointF b = at(s, "BeginX", "BeginY"), end = at(s, "EndX", "EndY");
                    e.Graphics.DrawLine(Pens.Black, b, end);
                    e.Graphics.DrawString(s.text, Font, Brushes.Black, (b.X + end.X) / 2, (b.Y + end.Y) / 2, centred);
                    continue;
                }
                PointF pin = at(s, "PinX", "PinY");
                float w = (float)s.N("Width") * scale, h = (float)s.N("Height") * scale;
                e.Graphics.FillRectangle(Brushes.White, pin.X - w / 2, pin.Y - h / 2, w, h);
                e.Graphics.DrawRectangle(Pens.Black, pin.X - w / 2, pin.Y - h / 2, w, h);
                e.Graphics.DrawString(s.text, Font, Brushes.Black, new RectangleF(pin.X - w / 2, pin.Y - h / 2, w, h), centred);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
