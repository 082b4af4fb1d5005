/*
 * Plays a Record's video files in a MediaElement, with a position slider, play and pause buttons,
 * and two buttons that switch between camera angles. Setting Record loads the first file and
 * starts playback. When the media opens, the slider range is set in milliseconds and a clickable
 * marker is drawn for each snapshot. Once the control is loaded, a 500 ms timer copies the media
 * position and state into the slider, CurrentPosition, MediaState and the button visibility.
 * Moving the slider seeks the media.
 */
using CalsaVia.BusinessEntities;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace CalsaVia.Controls
{
    public partial class RecordPlayer
    {
        #region DPs
        /// <summary>
        /// Enr repéré par sa télé seule ou avec camera
        /// </summary>
        public Record Record
        {
            get { return (Record)GetValue(RecordProperty); }
            set { SetValue(RecordProperty, value); }
        }

        /// <summary>
        /// Identifie la source vidéo en cours.
        /// </summary>
        public string CurrentMediaSource
        {
            get { return (string)GetValue(CurrentMediaSourceProperty); }
            set { SetValue(CurrentMediaSourceProperty, value); }
        }

        /// <summary>
        /// Identifie la position en cours.
        /// </summary>
        public string CurrentPosition
        {
            get { return (string)GetValue(CurrentPositionProperty); }
            set { SetValue(CurrentPositionProperty, value); }
        }

        /// <summary>
        /// Identifie si le média est en cours.
        /// </summary>
        public MediaState MediaState
        {
            get { return (MediaState)GetValue(MediaStateProperty); }
            set { SetValue(MediaStateProperty, value); }
        }
        #endregion
        #region PROPERTIES
        /// <summary>
        /// OnRecordPropertyChanged runs each time a new Record is assigned, and that loads its
        /// first file.
        /// </summary>
        public static readonly DependencyProperty RecordProperty = DependencyProperty.Register(nameof(Record), typeof(Record), typeof(RecordPlayer), new PropertyMetadata(null, OnRecordPropertyChanged));

        public static readonly DependencyProperty CurrentMediaSourceProperty = DependencyProperty.Register(nameof(CurrentMediaSource), typeof(string), typeof(RecordPlayer), new PropertyMetadata(null));

        public static readonly DependencyProperty CurrentPositionProperty = DependencyProperty.Register(nameof(CurrentPosition), typeof(string), typeof(RecordPlayer), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to Play, so the pause button is shown until the first timer tick reads the real
        /// state.
        /// </summary>
        public static readonly DependencyProperty MediaStateProperty = DependencyProperty.Register(nameof(MediaState), typeof(MediaState), typeof(RecordPlayer), new PropertyMetadata(MediaState.Play));
        #endregion
        #region FIELDS
        /// <summary>
        /// Rafraichit la position du média en cours
        /// </summary>
        private DispatcherTimer timerRefresh;

        private int TotalMillisecondsToSubstract = 5000;

        private int TotalMillisecondsToAdd = 10000;
        #endregion
        #region CONSTRUCTORS
        public RecordPlayer()
        {
            this.InitializeComponent();
        }
        #endregion
        #region METHODES
        private void LoadTicks()
        {
            // Only called from MediaElement_MediaOpened after HasTimeSpan has been checked, so
            // NaturalDuration.TimeSpan is available here.
            var max = this.MediaElement.NaturalDuration.TimeSpan.TotalMilliseconds;

            if (this.Record.Snapshots.Ticks?.Count > 0)
            {
                foreach (TimeSpan time in this.Record.Snapshots.Ticks)
                {
                    // Ticks are shifted earlier by the configured offset, e.g. a tick at 00:01:20
                    // with an offset of 5000 gives 75000 ms; a tick earlier than the offset stays at
                    // the start.
                    var milliseconds = Math.Max(0, (int)time.TotalMilliseconds - Utils.Config.TimeToSubstract);
                    // Markers whose shifted time is at or beyond the media duration are not drawn.
                    if (max > milliseconds)
                    {
                        double size = 30;
                        Grid subGrid = new Grid();

                        //\\ Calcul les coordonnées du step
                        var X = milliseconds * 100 / max * (MediaPositionSlider.ActualWidth / 100);

                        #region STEP START
                        subGrid.Children.Add(new Image
                        {
                            Name = "tickID",
                            Source = new BitmapImage(new Uri(@"pack://application:,,,/CalsaVia;component/Resources/Images/marker.png")),
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Center,
                            Stretch = System.Windows.Media.Stretch.Uniform,
                            Width = size,
                            Height = size,
                        });

                        // X is the tick's fraction of the duration times the slider width; for a
                        // 75000 ms tick in a 300000 ms video on a 600 px slider, 75000*100/300000
                        // = 25, and 25 * 6 = 150 px.
                        subGrid.SetValue(Canvas.LeftProperty, X);

                        // milliseconds is declared inside the loop, so each marker's handler seeks
                        // to its own shifted time.
                        subGrid.MouseUp += (markerSender, markerArgs) =>
                        {
                            this.MediaElement.Position = TimeSpan.FromMilliseconds(milliseconds);
                        };
                        #endregion

                        this.snapshotsContainer.Children.Add(subGrid);
                    }
                }
            }
        }
        #endregion
        #region EVENTS
        private void TimerRefresh_Tick(object sender, EventArgs e)
        {
            if (this.MediaElement != null)
            {
                this.CurrentPosition = this.MediaElement.Position.ToString(@"hh\:mm\:ss");
                this.MediaState = GetMediaState(this.MediaElement);
            }
            // The handler is detached while the slider follows playback, so this update is not
            // taken as a user seek.
            this.MediaPositionSlider.ValueChanged -= MediaPositionSlider_ValueChanged;
            this.MediaPositionSlider.Value = this.MediaElement.Position.TotalMilliseconds;
            this.MediaPositionSlider.ValueChanged += MediaPositionSlider_ValueChanged;

            // PlayButton and PauseButton are never visible together; the one shown depends on the
            // last state read.
            this.PlayButton.Visibility = this.MediaState == MediaState.Play ? Visibility.Collapsed : Visibility.Visible;
            this.PauseButton.Visibility = this.MediaState == MediaState.Play ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Angle1Button_Click(object sender, RoutedEventArgs e)
        {
            // Files[0] is Angle A when VideoAngle1 is configured; otherwise it is Angle B. Nothing
            // happens when this file is already the current source.
            if (this.Record.Files != null && this.Record.Files.Count > 0 && !string.IsNullOrWhiteSpace(this.Record.Files[0].Value) && this.CurrentMediaSource != this.Record.Files[0].Value)
            {
                // The position is read before the source changes and applied again afterwards, so
                // the other angle resumes at the same time.
                var position = this.MediaElement.Position;
                this.CurrentMediaSource = this.Record.Files[0].Value;
                this.MediaElement.Position = position;
            }
        }

        private void Angle2Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Record.Files != null && this.Record.Files.Count > 1 && !string.IsNullOrWhiteSpace(this.Record.Files[1].Value) && this.CurrentMediaSource != this.Record.Files[1].Value)
            {
                var position = this.MediaElement.Position;
                this.CurrentMediaSource = this.Record.Files[1].Value;
                this.MediaElement.Position = position;
            }
        }

        private static void OnRecordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((RecordPlayer)sender).OnRecordChanged();
        }

        private void OnRecordChanged()
        {
            // An empty Files list leaves the player without a source.
            if (this.Record.Files != null && this.Record.Files.Count > 0 && !string.IsNullOrWhiteSpace(this.Record.Files[0].Value))
            {
                this.CurrentMediaSource = this.Record.Files[0].Value;
                this.MediaElement.Play();
            }
        }

        private MediaState GetMediaState(MediaElement mediaElement)
        {
            // MediaElement has no public playback state, so the value is read from its non-public
            // "_helper" object and that object's "_currentState" field.
            FieldInfo helperField = typeof(MediaElement).GetField("_helper", BindingFlags.NonPublic | BindingFlags.Instance);
            object helperObject = helperField.GetValue(mediaElement);
            FieldInfo stateField = helperObject.GetType().GetField("_currentState", BindingFlags.NonPublic | BindingFlags.Instance);
            return (MediaState)stateField.GetValue(helperObject);
        }

        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            this.MediaElement.Play();
        }

        private void PauseButton_Click(object sender, RoutedEventArgs e)
        {
            this.MediaElement.Pause();
        }

        private void MediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            if (this.MediaElement.NaturalDuration.HasTimeSpan)
            {
                // The slider's range is in milliseconds, matching the values the timer and the
                // seek handler use.
                this.MediaPositionSlider.Maximum = this.MediaElement.NaturalDuration.TimeSpan.TotalMilliseconds;
                this.LoadTicks();
            }
        }

        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            this.MediaElement.Stop();
            this.MediaElement.Close();
            // Position is put back to 1 ms, the same lower bound the slider seek uses.
            this.MediaElement.Position = TimeSpan.FromMilliseconds(1);
        }

        private void MediaPositionSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only gaps of 1000 ms or more cause a seek. A slider at 61500 with the media at 60200
            // gives 1300 and seeks; the timer's small steps do not.
            if (Math.Abs(this.MediaPositionSlider.Value - this.MediaElement.Position.TotalMilliseconds) >= 1000)
            {
                int vms = (int)this.MediaPositionSlider.Value;
                // A value below 1 is raised to 1 ms.
                if (vms < 1)
                {
                    vms = 1;
                }
                this.MediaElement.Position = TimeSpan.FromMilliseconds(vms);
            }
        }

        private void MediaPositionSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.MediaElement.Pause();
            // The handler is attached to the whole control rather than the slider, so releasing
            // the button anywhere over the control resumes playback.
            this.PreviewMouseUp += Instance_PreviewMouseUp;
        }

        private void Instance_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The handler removes itself, so it runs once for each press.
            this.PreviewMouseUp -= Instance_PreviewMouseUp;
            this.MediaElement.Play();
        }

        public void MediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The timer is not started in the designer, where there is no media to poll.
                this.timerRefresh = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                this.timerRefresh.Tick += TimerRefresh_Tick;
                this.timerRefresh.Start();
            }
        }

        private void This_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this) && this.timerRefresh != null)
            {
                // Stopping the timer and detaching the handler ensures no tick runs after the
                // control is unloaded.
                this.timerRefresh.Stop(); this.timerRefresh.Tick -= TimerRefresh_Tick; this.timerRefresh = null;
            }
        }
        #endregion
    }
}
