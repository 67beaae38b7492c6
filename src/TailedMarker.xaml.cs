/*
 * Timeline element that hosts one command marker beside a tail line coloured by the marker's end
 * colour. SetMarker inserts the marker, wires its colour events and keeps it as CoreMarker;
 * Duration, GetCommandData and MarkerWidth need that call first, while TimeStamp falls back to 0
 * without a marker. Live colour changes from the marker are passed on through ColorUpdated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GloLanguageSupport;


namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for TailedMarker.xaml
    /// </summary>
    public partial class TailedMarker : UserControl,ILiveColourUpdate
    {
        public event ILiveColourUpdateEventHandler ColorUpdated;
        private void OnColorUpdated(Color c)
        {
            if (ColorUpdated != null) { ColorUpdated(c); }
        }

        IGloCommandMarker __marker;
        public TailedMarker()
        {
            InitializeComponent();
        }

        #region IGloCommandMarker Members

        public int Duration
        {
            get { return  __marker.Duration; }
        }



        #endregion

        #region IGloCommandMarker Members


        public Data.GloCommandData GetCommandData()
        {
            return __marker.GetCommandData();
        }

        #endregion

        public IGloCommandMarker CoreMarker
        {
            get { return __marker; }
        }

        #region IGloCommandMarker Members


        public int TimeStamp
        {
            get
            {
                if (__marker != null)
                {
                    return __marker.TimeStamp;
                }
                else return 0;
            }
            set
            {

                if (__marker != null)
                {
                    __marker.TimeStamp = value;
                }
            }
        }
        #endregion


        public void SetMarker<T>(T m) where T : UserControl, IGloCommandMarker, new()
        {
            // Index 0 puts the marker before the tail and any other children in the elements
            // panel.
            elements.Children.Insert(0, m);
            m.EndColorUpdate += new ColorUpdateEventHandler(m_EndColorUpdate);
            // The marker's constructor raised its end colour before this subscription.
            m_EndColorUpdate(m, m.EndColour);
            m.LiveColourUpdate += new ColorUpdateEventHandler(m_LiveColourUpdate);
            m.VerticalAlignment = System.Windows.VerticalAlignment.Center;


            __marker = m;

            if (__marker is CommentMarker)
            {
                // A comment's tail is hidden, leaving only the comment box.
                tail.Visibility = System.Windows.Visibility.Hidden;
            }

        }
        private void m_LiveColourUpdate(IGloCommandMarker m, Color c)
        {
            OnColorUpdated(c);
        }

        void m_EndColorUpdate(IGloCommandMarker m, Color c)
        {
            // Each end colour change replaces the brush, so the tail shows the marker's latest end
            // colour.
            tail.Stroke = new SolidColorBrush(c);
        }


        public double TailLength
        {
            get { return tail.X2; }
            // The tail length is the end X of the tail line, in this element's coordinates.
            set { tail.X2 = value; }
        }

        public double MarkerWidth
        {
            // Width goes to the hosted marker, which SetMarker's constraint guarantees is a
            // UserControl.
            set { (__marker as UserControl).Width = value; }
        }

    }
}
