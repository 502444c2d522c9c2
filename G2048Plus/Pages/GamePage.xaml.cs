using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;
using G2048Plus.Game;
using G2048Plus.Game.System;
using G2048Plus.Game.Addons;
using G2048Plus.Resources;
using System.Text;
using System.ComponentModel;

namespace G2048Plus.Pages
{
    public partial class GamePage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        public GamePage()
        {
            InitializeComponent();

            // Each binding feeds one half of the best-score board: ScoreBinding the high score,
            // TileBinding the largest tile, both read from App.Registry once InitializeGame sets
            // the data context.
            System.Windows.Data.Binding ScoreBinding = new System.Windows.Data.Binding();
            System.Windows.Data.Binding TileBinding = new System.Windows.Data.Binding();
            ScoreBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            TileBinding.Mode = System.Windows.Data.BindingMode.TwoWay;

            // The mode picks which stats block the board binds to and which field size is shown;
            // the 4x4 field is the default, so only Five and Six swap it out. A mode not listed
            // here leaves both bindings without a path.
            switch (App.Game.Mode)
            {
                case GameMode.Classic:
                    // Classic hides the Plus edition label, which stays visible in every other
                    // mode.
                    xPlusEdition.Visibility = Visibility.Collapsed;
                    ScoreBinding.Path = new PropertyPath("StatClassic.HighScore");
                    TileBinding.Path = new PropertyPath("StatClassic.MaxTile");
                    break;

                case GameMode.Practice:
                    ScoreBinding.Path = new PropertyPath("StatPractice.HighScore");
                    TileBinding.Path = new PropertyPath("StatPractice.MaxTile");
                    break;

                case GameMode.Five:
                    x4Field.Visibility = Visibility.Collapsed;
                    x5Field.Visibility = Visibility.Visible;
                    ScoreBinding.Path = new PropertyPath("StatFive.HighScore");
                    TileBinding.Path = new PropertyPath("StatFive.MaxTile");
                    break;

                case GameMode.Six:
                    x4Field.Visibility = Visibility.Collapsed;
                    x6Field.Visibility = Visibility.Visible;
                    ScoreBinding.Path = new PropertyPath("StatSix.HighScore");
                    TileBinding.Path = new PropertyPath("StatSix.MaxTile");
                    break;

                case GameMode.X:
                    ScoreBinding.Path = new PropertyPath("StatX.HighScore");
                    TileBinding.Path = new PropertyPath("StatX.MaxTile");
                    break;
            }

            // The bindings are set here but resolve only when InitializeGame sets
            // xBest.DataContext.
            xBest.SetBinding(TileControl.Board.ValueProperty, ScoreBinding);
            xBest.SetBinding(TileControl.Board.TileProperty, TileBinding);
        }

        /// <summary>
        /// Выполняется перед инициализацией игры.
        /// </summary>
        private void InitializeGame()
        {
            // добавляем на страницу игровое поле
            xField.Children.Add(App.Game.View);

            // обновляем данные на странице
            xScore.DataContext = App.Game;
            // The best-score board reads from the registry, not the game, so records survive a new
            // game.
            xBest.DataContext = App.Registry;

            // инициализируем событие окончания игры
            App.Game.EndGame = EndGame;

            // обнолвяем состояние кнопки "undo"
            xUndo.Visibility = App.Game.CanUndo ? Visibility.Visible : Visibility.Collapsed;
        }


        /// <summary>
        /// Выполняется после завершения игры.
        /// </summary>
        private void DisposeGame()
        {
            // удаляем со страницы игровое поле
            xField.Children.Clear();

            // отключаем привязку данных
            DataContext = null;
        }

        /// <summary>
        /// Завершает текущий сеанс игры.
        /// </summary>
        private void EndGame()
        {
            // обновляем сообщения на экране завершения игры
            if (App.Game.State == GameState.Win)
            {
                // A win offers to continue and a loss offers undo, so the same button gets a
                // different label and OnExtraClick acts on the state.
                XEndB1.Content = AppResources.EndButton1a;
                XEndInfo.Text = AppResources.EndTextWin;
            }
            else
            {
                XEndB1.Content = AppResources.EndButton1b;
                XEndInfo.Text = AppResources.EndTextLose;
            }

            // The panel is made visible before the animation starts so the animation has something
            // to show.
            XEndScreen.Visibility = Visibility.Visible;
            EndScreenAnimation.Begin();
        }


        /// <summary>
        /// Выполняется при переходе на данную страницу.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // If InitializeGame throws, the crash details are saved and the page backs out, so the
            // rest of the set-up never runs on a half-built game.
            base.OnNavigatedTo(e);

            // инициализируем игру
            try { InitializeGame(); }
            catch (Exception ex)
            {
                StringBuilder report = new StringBuilder();
                // Only null checks and navigation facts go into the report; the exception itself
                // is passed separately.
                report.AppendLine("Object 1: " + (App.Game == null).ToString());
                report.AppendLine("Object 2: " + (App.Registry == null).ToString());
                report.AppendLine("Info 1: " + e.NavigationMode.ToString());
                report.AppendLine("Info 2: " + NavigationContext.QueryString.ContainsKey("continue").ToString());

                CrashReporter.SaveReport(ex, report.ToString());
                MessageBox.Show(AppResources.AppErrorMessage, AppResources.AppWarningTitle, MessageBoxButton.OK);
                // Going back returns to the previous page, so the player is never left on an empty
                // field.
                NavigationService.GoBack();
                return;
            }

            // отключаем возможность возврата на старую страницу при перезагрузке
            if ((e.NavigationMode == NavigationMode.New) && (!NavigationContext.QueryString.ContainsKey("continue")))
                NavigationService.RemoveBackEntry();

            // анимируем страницу
            LoadAnimation.Begin();

            // при необходимости выводим страницу конца игры
            if (App.Game.State != GameState.Game)
                this.EndGame();
        }

        /// <summary>
        /// Выполняется при уходе со страницы.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            this.DisposeGame();
        }

        /// <summary>
        /// Выполняется по завершению касания на сенсорном поле.
        /// </summary>
        private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // проверяем, разрешено ли проводить манипуляции
            if (ContentPanel.Opacity < 0.5)
                return;

            // (0,0) - левый верхний угол
            double dx = e.TotalManipulation.Translation.X;
            // Screen Y grows downward, so positive dy is a swipe down.
            double dy = e.TotalManipulation.Translation.Y;

            // проверяем, достиг ли смвол достаточной длины (для исключения случаев случайного перемещения указателя)
            if ((Math.Abs(dx) < 6) && (Math.Abs(dy) < 6))
                return;

            // The larger axis wins, so a diagonal swipe of (10, -8) counts as a right move; on a
            // tie the vertical branch runs.
            if (Math.Abs(dx) > Math.Abs(dy))
            {   // горизонтальное перемещение

                if (dx > 0)
                {   // движение вправо
                    App.Game.Swipe(Route.Right);
                }
                else
                {   // движение влево
                    App.Game.Swipe(Route.Left);
                }

            }
            else
            {   // вертикальное перемещение


                if (dy > 0)
                {   // движение вниз
                    App.Game.Swipe(Route.Down);
                }
                else
                {   // движение вверх
                    App.Game.Swipe(Route.Up);
                }

            }
        }

        /// <summary>
        /// Выполняется по нажатию на кнопку "заново" для начала новой игры.
        /// </summary>
        private void ReplayClick(object sender, RoutedEventArgs e)
        {
            // если происходит анимация, не выполняем действия
            if (XEndScreenPanel.Opacity < 0.5)
                return;

            // звук
            GameSound.Play(Sounds.Tap);

            // инициализируем новую игру
            App.Game = new GameEngine(App.Game.Mode, false);

            // перезагружаем экран
            DisposeGame();
            // The old view must be cleared before the new game's view is added, or both fields
            // would sit in xField.
            InitializeGame();
            // The end screen is not hidden in code here; ReloadAnimation is left to reset what the
            // player sees.
            ReloadAnimation.Begin();
        }

        /// <summary>
        /// Выполняется при нажатии аппаратной кнопки Back. Позволяет отменить запланированный переход.
        /// </summary>
        private void OnBackKeyPress(object sender, CancelEventArgs e)
        {
            // действуем только после проигрыша
            if (App.Game.State == GameState.Lose)
            {
                // если страница завершения игры скрыта, выводим её снова (по нажатию кнопки "back")
                if (XEndScreen.Visibility == Visibility.Collapsed)
                {
                    // After a loss, Back with the end screen hidden brings that screen back
                    // instead of leaving the page.
                    e.Cancel = true;
                    EndGame();
                    return;
                }

                // Leaving after a loss drops the game, so the menu no longer offers to continue
                // it.
                App.Game = null;
            }
        }

        /// <summary>
        /// Выполняется при необходимости продолжить игру или переиграть ход.
        /// </summary>
        private void OnExtraClick(object sender, RoutedEventArgs e)
        {
            // если происходит анимация, не выполняем действия
            if (XEndScreenPanel.Opacity < 0.5)
                return;

            // звук
            GameSound.Play(Sounds.Tap);


            // Win continues the same game; in the other case only the undo button is hidden and
            // nothing else changes here.
            if (App.Game.State == GameState.Win)
                App.Game.Continue();
            else
                xUndo.Visibility = Visibility.Collapsed;

            ReloadAnimation.Begin();
        }

        /// <summary>
        /// Выполняется при необходимости поделиться результатом игры.
        /// </summary>
        private void OnShareClick(object sender, RoutedEventArgs e)
        {
            // если происходит анимация, не выполняем действия
            if (XEndScreenPanel.Opacity < 0.5)
                return;

            // звук
            GameSound.Play(Sounds.Tap);

            // создаем задачу
            ShareStatusTask task = new ShareStatusTask();

            // формиреуем сообщение
            StringBuilder text = new StringBuilder();
            // The share text is a resource template with {tile}, {score} and {mode} placeholders
            // that are replaced one by one.
            text.Append(AppResources.EndShareMessage);

            // подставляем данные
            text = text.Replace("{tile}", App.Game.MaxTile.ToString());
            text = text.Replace("{score}", App.Game.Score.ToString());

            // A mode not listed here leaves {mode} in the shared text unreplaced.
            switch (App.Game.Mode)
            {
                case GameMode.Classic:
                    text = text.Replace("{mode}", AppResources.ModeClassic);
                    break;
                case GameMode.Practice:
                    text = text.Replace("{mode}", AppResources.ModePractice);
                    break;
                case GameMode.Five:
                    text = text.Replace("{mode}", AppResources.ModeFive);
                    break;
                case GameMode.Six:
                    text = text.Replace("{mode}", AppResources.ModeSix);
                    break;
                case GameMode.X:
                    text = text.Replace("{mode}", AppResources.ModeX);
                    break;
            }

            // добавляем ссылку на игру
            text.Append(" http://www.windowsphone.com/s?appid=YOUR_APP_ID");

            // показываем окно результатов            
            task.Status = text.ToString();
            // The task opens the system share UI; the page gets no result back from it.
            task.Show();
        }

        /// <summary>
        /// Отменяет сделанные пользователем действия.
        /// </summary>
        private void OnUndoTap(object sender, GestureEventArgs e)
        {
            // если происходит анимация, не выполняем действия
            if (xUndo.Opacity < 0.5)
                return;

            // звук нажатия кнопки
            GameSound.Play(Sounds.Tap);

            // вызываем событие отмены ходов
            App.Game.Undo();

            // при необходимости отключаем кнопку
            if (!App.Game.CanUndo)
                UndoAnimation.Begin();
        }
    }
}
