/*
 * Models one placed circuit symbol as a WinForms control whose size, terminals and look all follow
 * from the ElementType chosen in the Type setter. That setter parses the type's layout string into
 * a base size, unrotated terminal positions and inner pairs, and builds one CPoint per terminal.
 * Place and SetActing then fix each terminal's rotated position, its side and the inner partners
 * it is joined to. During simulation the State setter drives three timers, and Queue passes
 * requested state changes to the owning frmMain, which rescans the circuit. Relays switch their
 * linked contacts through alElements, buttons and switches answer the mouse, and DrawSymbol paints
 * the symbol in unrotated coordinates.
 */
#region

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace ESCS
{
    /// <summary>
    /// A circuit element: contact, relay, lamp, button, switch, motor or power supply.
    /// </summary>
    [Serializable()]
    public class Elements : Control
    {
        /// <summary>
        /// Order matters: the Type setter chooses iGroup and terminal energies by comparing values,
        /// and layouts is indexed by each value's position, so a new member must go in the right
        /// range and get a layout at the same index.
        /// </summary>
        public enum ElementType
        {
            AcikKontak, KapaliKontak, UcAcikKontak, UcKapaliKontak, Role, ZamanRolesi, TersZamanRolesi, Lamba,
            StartButon, StopButon, StartStopButon, SinirAnahtar, SinirAnahtar2, Startx3, Start3x3,
            BirFazMotor, BirFazMotor2, UcFazliMotor, UcFazliMotor2,
            GucR, GucS, GucT, GucN, UcFazGuc
        }

        /// <summary>
        /// Number of ElementType values, so callers can loop over every type.
        /// </summary>
        public static int maxType = Enum.GetValues(typeof(ElementType)).Length;

        // Per type: width, height, the terminals (T = top, B = bottom, at that x) in index order, and
        // the inner pairs: two terminal indexes and A (always joined), O (open at rest) or C (closed at rest).
        private static readonly string[] layouts =
        {
            "21 40 T10 B10 01O",                                                // AcikKontak
            "21 40 T10 B10 01C",                                                // KapaliKontak
            "61 40 T10 T30 T50 B10 B30 B50 03O 14O 25O",                        // UcAcikKontak
            "61 40 T10 T30 T50 B10 B30 B50 03C 14C 25C",                        // UcKapaliKontak
            "21 40 T10 B10 01A",                                                // Role
            "21 40 T10 B10 01A",                                                // ZamanRolesi
            "21 40 T10 B10 01A",                                                // TersZamanRolesi
            "21 40 T10 B10 01A",                                                // Lamba
            "21 40 T10 B10 01O",                                                // StartButon
            "21 40 T10 B10 01C",                                                // StopButon
            "41 40 T10 B10 T30 B30 01O 23C",                                    // StartStopButon
            "21 40 T10 B10 01O",                                                // SinirAnahtar
            "41 40 T10 T30 B10 B30 02O 13O",                                    // SinirAnahtar2
            "61 40 T10 T30 T50 B10 B30 B50 03O 14O 25O",                        // Startx3
            "61 40 T10 T30 T50 B5 B25 B45 B15 B35 B55 03C 14C 25C 06O 17O 28O", // Start3x3
            "41 40 T10 B10 T30 B30 01A 23A",                                    // BirFazMotor
            "41 40 T10 B10 T30 B30 01A 23C",                                    // BirFazMotor2
            "41 40 T10 T20 T30",                                                // UcFazliMotor: U V W
            "41 40 T10 T20 T30 B10 B20 B30",                                    // UcFazliMotor2: U1 V1 W1, W2 U2 V2
            "21 21 B10", "21 21 B10", "21 21 B10", "21 21 T10",                 // GucR, GucS, GucT, GucN
            "61 21 B8 B23 B38 B53"                                              // UcFazGuc: R S T N
        };

        /// <summary>
        /// Kept apart from the control, with Tag pointing back to it; Elements_Move shifts them
        /// along and PaintToWinForm draws their text. label1 shows the name, and label2 is enabled
        /// only for time relays.
        /// </summary>
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
        /// <summary>
        /// One side of a relay–contact link: a relay lists its contacts here for ChangeContacts,
        /// and a contact lists its relay.
        /// </summary>
        public ArrayList alElements;
        public ArrayList alWay;
        /// <summary>
        /// The seconds a time relay waits before its delayed change (multiplied by 1000 into an
        /// interval in State); for a motor its sign picks the arrow direction in DrawSymbol.
        /// </summary>
        public int int1;
        /// <summary>
        /// Counts motor timer ticks spent in state 5; cleared whenever State drops below 2.
        /// </summary>
        public int int2;
        public Color mColor = Color.Red;
        public bool modifyWay = false;
        public bool Movable = true;
        /// <summary>
        /// Where the mouse grabbed the control, in its own coordinates; OnMouseMove drags by the
        /// pointer's distance from it.
        /// </summary>
        public Point oPoint;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer alertTimer;
        private System.Windows.Forms.Timer relayTimer;
        private System.Windows.Forms.Timer motorTimer;
        private ElementType mType;
        private int mRotation;
        private int mState;
        private bool mSelected;
        private bool mActing; // contacts, buttons, switches, BirFazMotor2's switch: out of their rest arrangement
        /// <summary>
        /// Motor timer ticks since State last changed.
        /// </summary>
        private int mTicks;
        /// <summary>
        /// mBaseSize and mBase hold the size and terminal positions at rotation 0; mPairs is the
        /// layout's pair triples run together; mCP holds the terminals in mBase's index order.
        /// </summary>
        private Size mBaseSize;
        private Point[] mBase;
        private string mPairs;
        private CPoint[] mCP;

        public Elements() : this(ElementType.AcikKontak)
        {
        }

        /// <summary>
        /// The labels are made before Type is assigned, because the setter writes their text.
        /// </summary>
        public Elements(ElementType type)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1.AutoSize = true;
            label2.AutoSize = true;
            label1.Tag = this;
            label2.Tag = this;
            alElements = new ArrayList();
            Type = type;
        }

        public ElementType Type
        {
            get { return mType; }
            set
            {
                mType = value;
                // iGroup is 2 for the supplies (GucR onward), 1 for the motors (BirFazMotor to
                // UcFazliMotor2), and 0 for contacts, relays, lamps, buttons and switches.
                iGroup = value >= ElementType.GucR ? 2 : value >= ElementType.BirFazMotor ? 1 : 0;
                string[] t = layouts[(int) value].Split(' ');
                mBaseSize = new Size(int.Parse(t[0]), int.Parse(t[1]));
                ArrayList pts = new ArrayList();
                mPairs = "";
                // Example: "41 40 T10 B10 T30 B30 01O 23C" gives size 41×40, terminals (10,0),
                // (10,39), (30,0), (30,39) and mPairs "01O23C"; a bottom terminal sits on row
                // Height − 1.
                for (int i = 2; i < t.Length; i++)
                {
                    if (char.IsDigit(t[i][0]))
                        mPairs += t[i];
                    else
                        pts.Add(new Point(int.Parse(t[i].Substring(1)), t[i][0] == 'T' ? 0 : mBaseSize.Height - 1));
                }
                mBase = (Point[]) pts.ToArray(typeof(Point));
                // Replaces all terminals with new CPoints, so anything tied to the old ones is no
                // longer reached from this element.
                mCP = new CPoint[mBase.Length];
                for (int i = 0; i < mCP.Length; i++)
                {
                    // UcFazGuc's terminals take LevelR onward in index order, a single supply
                    // takes LevelR plus its offset from GucR, the three-phase motors take LevelM,
                    // and the rest get Null. The Top side here is provisional; Place sets the real
                    // one.
                    CPoint.Energyes en = CPoint.Energyes.Null;
                    if (value == ElementType.UcFazGuc)
                        en = CPoint.Energyes.LevelR + i;
                    else if (iGroup == 2)
                        en = CPoint.Energyes.LevelR + (value - ElementType.GucR);
                    else if (value >= ElementType.UcFazliMotor)
                        en = CPoint.Energyes.LevelM;
                    mCP[i] = new CPoint(this, mBase[i], CPoint.Sides.Top, en);
                }
                // Default names: "K1" for relays, "..." for contacts up to UcKapaliKontak, and
                // empty for everything else.
                label1.Text = IsRelay ? "K1" : value <= ElementType.UcKapaliKontak ? "..." : "";
                label2.Text = "0";
                label2.Enabled = value == ElementType.ZamanRolesi || value == ElementType.TersZamanRolesi;
                // Place and SetActing need mBase, mCP and mPairs already filled; SetActing(false)
                // puts every inner link in its rest arrangement.
                Place();
                SetActing(false);
            }
        }

        public int iGroup { get; private set; }

        public int Rotation
        {
            get { return mRotation; }
            set
            {
                // Keeps 0–3 for any integer, including negative ones: −1 gives 3 and 5 gives 1.
                mRotation = (value % 4 + 4) % 4;
                Place();
            }
        }

        public bool Selected
        {
            get { return mSelected; }
            set
            {
                mSelected = value;
                Invalidate();
            }
        }

        public bool Alert
        {
            set
            {
                // Turning it on starts the red/yellow flashing; turning it off acts only while
                // flashing and restores the background.
                if (value)
                {
                    alertTimer.Enabled = true;
                }
                else if (alertTimer.Enabled)
                {
                    alertTimer.Enabled = false;
                    ResetBackColor();
                }
            }
        }

        public int State
        {
            get { return mState; }
            set
            {
                // State 0 is when the element can be dragged (see OnMouseDown); 2 is the state
                // that lights, fills and switches in drawing and ChangeContacts.
                int old = mState;
                mState = value;
                // mTicks counts only from the last change, so the motor's 15-tick limit restarts
                // on every change.
                if (old != value)
                    mTicks = 0;
                if (value == 0)
                {
                    relayTimer.Enabled = false;
                    Alert = false;
                }
                // Below 2 the motor timing stops and its counter clears, and a non-relay goes back
                // to rest. A relay's own pairs are all kind A, so there is nothing to reset.
                if (value < 2)
                {
                    motorTimer.Enabled = false;
                    int2 = 0;
                    if (!IsRelay)
                        SetActing(false);
                }
                // Only the single-phase motors are timed here: the timer runs while in 5 or 2 and
                // stops otherwise.
                if (iGroup == 1 && mType <= ElementType.BirFazMotor2)
                    motorTimer.Enabled = value == 5 || value == 2;
                // Only a relay's change between two non-zero states is passed on, and any delay
                // still waiting is cancelled first, so the latest state wins. ZamanRolesi delays
                // its move to 2 and TersZamanRolesi its move to 1. With int1 = 3 the change is
                // queued 3000 ms later by relayTimer_Tick; with int1 ≤ 0 it is queued at once.
                if (IsRelay && old > 0 && value > 0 && old != value)
                {
                    relayTimer.Enabled = false;
                    bool delayed = mType == ElementType.ZamanRolesi && value == 2 || mType == ElementType.TersZamanRolesi && value == 1;
                    if (delayed && int1 > 0)
                    {
                        relayTimer.Interval = int1 * 1000;
                        relayTimer.Enabled = true;
                    }
                    else
                    {
                        Queue(value);
                    }
                }
                Invalidate();
            }
        }

        private bool IsRelay
        {
            get { return mType >= ElementType.Role && mType <= ElementType.TersZamanRolesi; }
        }

        /// <summary>
        /// Number of terminals; valid oCPoint indexes run from 0 to this count − 1.
        /// </summary>
        public int mCPointLength()
        {
            return mCP.Length;
        }

        public CPoint oCPoint(int Index)
        {
            return mCP[Index];
        }

        /// <summary>
        /// A relay sets its contacts acting (state 2) or at rest; any other element sets itself.
        /// </summary>
        public void ChangeContacts(int state)
        {
            if (IsRelay)
            {
                foreach (Elements e in alElements)
                    e.SetActing(state == 2);
            }
            else
            {
                SetActing(state == 2);
            }
        }

        /// <summary>
        /// The state becomes 2 if any terminal has a route and 1 otherwise. It is applied through
        /// State with all of that setter's side effects, and the result is always true.
        /// </summary>
        public bool AnalizeState()
        {
            int s = 1;
            foreach (CPoint cp in mCP)
            {
                if (cp.route != null)
                    s = 2;
            }
            State = s;
            return true;
        }

        /// <summary>
        /// Moves the control and both labels by the same offset, so the labels keep their place
        /// beside the symbol.
        /// </summary>
        public void Elements_Move(Point delta)
        {
            Location = new Point(Location.X + delta.X, Location.Y + delta.Y);
            label1.Location = new Point(label1.Location.X + delta.X, label1.Location.Y + delta.Y);
            label2.Location = new Point(label2.Location.X + delta.X, label2.Location.Y + delta.Y);
        }

        /// <summary>
        /// Draws in the parent's coordinates by shifting by Location and back, so the symbol can be
        /// painted on a Graphics other than the control's own. Labels are drawn only when the
        /// element has a parent, and label2 only when it is enabled.
        /// </summary>
        public void PaintToWinForm(PaintEventArgs e)
        {
            e.Graphics.TranslateTransform(Location.X, Location.Y);
            DrawSymbol(e.Graphics);
            e.Graphics.TranslateTransform(-Location.X, -Location.Y);
            if (Parent != null)
            {
                e.Graphics.DrawString(label1.Text, label1.Font, Brushes.Black, label1.Location);
                if (label2.Enabled)
                    e.Graphics.DrawString(label2.Text, label2.Font, Brushes.Black, label2.Location);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            DrawSymbol(pe.Graphics);
            base.OnPaint(pe);
        }

        /// <summary>
        /// Left button only. In state 0 a press starts a drag. Otherwise buttons request 2 while
        /// held, and OnMouseUp requests 1. SinirAnahtar through Start3x3 toggle between 2 and 1 on
        /// each press.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (mState == 0)
                {
                    if (Movable)
                        oPoint = e.Location;
                }
                else if (mType >= ElementType.StartButon && mType <= ElementType.StartStopButon)
                {
                    Queue(2);
                }
                else if (mType >= ElementType.SinirAnahtar && mType <= ElementType.Start3x3)
                {
                    Queue(mActing ? 1 : 2);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The control itself moves, so the grab point stays under the pointer in control
            // coordinates, and each event shifts it by the distance dragged since the previous
            // one.
            if (mState == 0 && Movable && e.Button == MouseButtons.Left)
                Elements_Move(new Point(e.X - oPoint.X, e.Y - oPoint.Y));
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (mState != 0 && e.Button == MouseButtons.Left &&
                mType >= ElementType.StartButon && mType <= ElementType.StartStopButon)
                Queue(1);
            base.OnMouseUp(e);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            alertTimer = new System.Windows.Forms.Timer(components);
            relayTimer = new System.Windows.Forms.Timer(components);
            motorTimer = new System.Windows.Forms.Timer(components);
            motorTimer.Interval = 200;
            alertTimer.Tick += new System.EventHandler(alertTimer_Tick);
            relayTimer.Tick += new System.EventHandler(relayTimer_Tick);
            motorTimer.Tick += new System.EventHandler(motorTimer_Tick);
        }

        #endregion

        /// <summary>
        /// Swaps the background between red and yellow on each tick while Alert is on.
        /// </summary>
        private void alertTimer_Tick(object sender, EventArgs e)
        {
            if (BackColor != Color.Red)
            {
                BackColor = Color.Red;
            }
            else
            {
                BackColor = Color.Yellow;
            }
        }

        // a time relay's delayed change: the one its present State calls for
        private void relayTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer is stopped before queuing.
            relayTimer.Enabled = false;
            Queue(mState);
        }

        // single-phase motors, while State is 5 (both windings) or 2 (main winding alone, below speed)
        private void motorTimer_Tick(object sender, EventArgs e)
        {
            // At 200 ms a tick, state 5 first spends 10 ticks (2 s) counting int2, and on the 10th
            // BirFazMotor2 queues 2. After that int2 stays at 10.
            if (mState == 5 && int2 < 10)
            {
                int2++;
                if (int2 == 10 && mType == ElementType.BirFazMotor2)
                    Queue(2);
                return;
            }
            // mTicks counts next. After 15 of its ticks, a motor in 2 stops the timer and reports
            // 1 to the form; a BirFazMotor in 5 reports 0 on its 25th tick (5 s). A BirFazMotor2
            // never reports from 5.
            mTicks++;
            if (mTicks < 15 || mType == ElementType.BirFazMotor2 && mState == 5)
                return;
            motorTimer.Enabled = false;
            frmMain frm = FindForm() as frmMain;
            if (frm != null)
                frm.c1AlertElement(this, mState == 5 ? 0 : 1);
        }

        /// <summary>
        /// Records the element and its wanted state in the form's alChangeContacts and rescans; if
        /// the element is not on a frmMain, the request is dropped.
        /// </summary>
        private void Queue(int state)
        {
            frmMain frm = FindForm() as frmMain;
            if (frm == null)
                return;
            frm.alChangeContacts.Add(new ArrayList { this, state });
            frm.c1ScanCircuit();
        }

        /// <summary>
        /// Rebuilds every terminal's arrCP from scratch as the terminals joined to it inside the
        /// element. Example: KapaliKontak "01C" at rest gives terminal 0 [1] and terminal 1 [0];
        /// acting leaves both empty.
        /// </summary>
        private void SetActing(bool acting)
        {
            mActing = acting;
            ArrayList[] joined = new ArrayList[mCP.Length];
            for (int i = 0; i < mCP.Length; i++)
                joined[i] = new ArrayList();
            for (int i = 0; i < mPairs.Length; i += 3)
            {
                if (!Joined(i))
                    continue;
                // Terminal indexes are single digits, so a layout can have at most ten terminals.
                int a = mPairs[i] - '0', b = mPairs[i + 1] - '0';
                joined[a].Add(mCP[b]);
                joined[b].Add(mCP[a]);
            }
            for (int i = 0; i < mCP.Length; i++)
                mCP[i].arrCP = (CPoint[]) joined[i].ToArray(typeof(CPoint));
            Invalidate();
        }

        private bool Joined(int pair)
        {
            // A pairs are always joined, O pairs only while acting, and C pairs only at rest.
            return mPairs[pair + 2] == 'A' || (mPairs[pair + 2] == 'O') == mActing;
        }

        // p turned by Rotation quarter turns (clockwise) inside the element
        private Point Turn(Point p)
        {
            // Each quarter turn maps (x, y) to (h − 1 − y, x) and swaps w and h. For a 21×40 lamp,
            // (10, 0) after one turn becomes (39, 10).
            int w = mBaseSize.Width, h = mBaseSize.Height;
            for (int r = 0; r < mRotation; r++)
            {
                p = new Point(h - 1 - p.Y, p.X);
                int t = w;
                w = h;
                h = t;
            }
            return p;
        }

        private void Place()
        {
            // Odd rotations swap width and height.
            Size = mRotation % 2 == 0 ? mBaseSize : new Size(mBaseSize.Height, mBaseSize.Width);
            for (int i = 0; i < mCP.Length; i++)
            {
                // Moves the side one place per quarter turn, wrapping within the four values
                // counted from 1; a lamp's Bottom terminal becomes Left after one turn.
                int side = mBase[i].Y == 0 ? (int) CPoint.Sides.Top : (int) CPoint.Sides.Bottom;
                mCP[i].location = Turn(mBase[i]);
                mCP[i].Side = (CPoint.Sides) ((side - 1 + mRotation) % 4 + 1);
            }
            Invalidate();
        }

        private void DrawSymbol(Graphics g)
        {
            GraphicsState gs = g.Save();
            // Moves the origin to where base (0,0) lands after turning, then rotates 90° per turn.
            // The drawing below therefore works in unrotated base coordinates and agrees with
            // Turn.
            Point o = Turn(Point.Empty);
            g.TranslateTransform(o.X, o.Y);
            g.RotateTransform(90 * mRotation);
            Pen p = mSelected ? Pens.Red : Pens.Black;
            Brush b = mSelected ? Brushes.Red : Brushes.Black;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // m is the lead length from the edge, e.g. 12 for height 40 and 6 for height 21.
            int w = mBaseSize.Width, h = mBaseSize.Height, m = h * 3 / 10;

            // leads from the terminals to the body
            for (int i = 0; i < mBase.Length; i++)
            {
                Point t = mBase[i];
                int y = t.Y == 0 ? m : h - 1 - m;
                if (mType == ElementType.BirFazMotor2 && i == 3) // its automatic switch
                {
                    // The blade rises from six pixels below the lead's end: upright at rest,
                    // leaning 6 px right while acting; the lead then stops at the blade's foot.
                    g.DrawLine(p, t.X, y + 6, t.X + (mActing ? 6 : 0), y);
                    y += 6;
                }
                g.DrawLine(p, t.X, t.Y, t.X, y);
                // Supplies get a short cross bar and the phase letter, taken by terminal index for
                // UcFazGuc and by offset from GucR otherwise.
                if (iGroup == 2)
                {
                    g.DrawLine(p, t.X - 4, y, t.X + 4, y);
                    string s = mType == ElementType.UcFazGuc ? "RSTN".Substring(i, 1) : "RSTN".Substring(mType - ElementType.GucR, 1);
                    g.DrawString(s, Font, b, new RectangleF(t.X - 7, t.Y == 0 ? m + 1 : 0, 14, 14), sf);
                }
            }

            if (iGroup == 1)
            {
                Rectangle r = new Rectangle(w / 2 - 12, h / 2 - 12, 24, 24);
                // Three-phase motors run in state 2, single-phase ones in 3 or 5.
                bool running = mType >= ElementType.UcFazliMotor ? mState == 2 : mState == 3 || mState == 5;
                if (running)
                {
                    // The arrowhead sits at the left end pointing left when int1 is negative, and
                    // at the right end pointing right otherwise.
                    int x = int1 < 0 ? r.Left + 6 : r.Right - 6, d = int1 < 0 ? 3 : -3;
                    g.FillEllipse(Brushes.LightGreen, r);
                    g.DrawLine(p, r.Left + 6, r.Bottom - 4, r.Right - 6, r.Bottom - 4);
                    g.DrawLine(p, x, r.Bottom - 4, x + d, r.Bottom - 7);
                    g.DrawLine(p, x, r.Bottom - 4, x + d, r.Bottom - 1);
                }
                g.DrawEllipse(p, r);
                g.DrawString(mType >= ElementType.UcFazliMotor ? "M3" : "M1", Font, b, r, sf);
            }
            else if (mType == ElementType.Lamba)
            {
                Rectangle r = new Rectangle(w / 2 - 7, h / 2 - 7, 14, 14);
                if (mState == 2)
                {
                    using (Brush lb = new SolidBrush(mColor))
                        g.FillEllipse(lb, r);
                }
                g.DrawEllipse(p, r);
                g.DrawLine(p, r.Left + 2, r.Top + 2, r.Right - 2, r.Bottom - 2);
                g.DrawLine(p, r.Right - 2, r.Top + 2, r.Left + 2, r.Bottom - 2);
            }
            else if (IsRelay)
            {
                // Time relays get one diagonal; TersZamanRolesi gets a second, crossing one.
                Rectangle r = new Rectangle(4, m, w - 9, h - 1 - 2 * m);
                if (mState == 2)
                    g.FillRectangle(Brushes.Orange, r);
                g.DrawRectangle(p, r);
                if (mType != ElementType.Role)
                    g.DrawLine(p, r.Left, r.Top, r.Right, r.Bottom);
                if (mType == ElementType.TersZamanRolesi)
                    g.DrawLine(p, r.Right, r.Top, r.Left, r.Bottom);
            }
            else if (iGroup == 0)
            {
                // contacts, buttons and switches: a seat under each input and a blade from each output
                for (int i = 0; i < mPairs.Length; i += 3)
                {
                    // a is the pair's first terminal with the seat above it, c the second with the
                    // blade's foot. A joined pair's blade reaches the seat, and an open one leans
                    // short of it. Start3x3 draws no open blades and skips their marks.
                    Point a = mBase[mPairs[i] - '0'], c = mBase[mPairs[i + 1] - '0'];
                    int y = h - 1 - m;
                    g.DrawLine(p, a.X - 4, m, a.X, m);
                    if (Joined(i))
                        g.DrawLine(p, c.X, y, a.X - 4, m);
                    else if (mType != ElementType.Start3x3)
                        g.DrawLine(p, c.X, y, c.X - 8, m + 3);
                    else
                        continue;
                    // Switches from SinirAnahtar on get a dot at the blade's foot, and buttons get
                    // a push mark beside it; plain contacts get neither.
                    if (mType >= ElementType.SinirAnahtar)
                        g.FillEllipse(b, c.X - 2, y - 2, 4, 4);
                    else if (mType >= ElementType.StartButon)
                    {
                        g.DrawLine(p, c.X + 3, h / 2, c.X + 8, h / 2);
                        g.DrawLine(p, c.X + 8, h / 2 - 4, c.X + 8, h / 2 + 4);
                    }
                }
            }
            sf.Dispose();
            // Restoring undoes the translation and rotation, so the caller's Graphics is left as
            // it was.
            g.Restore(gs);
        }
    }
}
