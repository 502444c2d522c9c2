/*
 * Sets up a new or restored game. The constructor records the mode, creates an empty state history
 * and a padded tile canvas, and for a fresh game builds the starting state with two random tiles
 * that appear through one scale animation. Restored games stop after this empty setup so the
 * loaders can fill History, View and the flags themselves. Bindings read History[0] as the current
 * state, which is why the starting state is inserted at the front after any practice states.
 * OnPropertyChanged raises PropertyChanged for those bindings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Xna.Framework;

using G2048Plus.Game.Addons;
using G2048Plus.Game.Animation;
using G2048Plus.Game.System;
using TileControl;

namespace G2048Plus.Game
{
    /// <summary>
    /// Игровой движок 2048
    /// </summary>
    public partial class GameEngine : INotifyPropertyChanged
    {
        /// <summary>
        /// Режим игры
        /// </summary>
        public GameMode Mode { get; private set; }
        /// <summary>
        /// Холст с плитками
        /// </summary>
        public Canvas View { get; private set; }
        /// <summary>
        /// Начало игры
        /// </summary>
        public GameEngine(GameMode Mode, bool restore = false)
        {
            this.Mode = Mode;

            History = new List<FieldState>();
            View = new Canvas { Margin = new Thickness(8) };
            // With restore set, State, Moves, the flags and History are left for Load or LoadOld
            // to read from storage.
            if(restore)
                return;

            State = GameState.Game;
            Moves = 0;
            IsCheckWin = true;
            IsNeedTile = false;

            if(Mode == GameMode.Practice)
            {
                // Practice starts with ten extra random two-tile states behind the first, so
                // History has eleven entries. Swipe keeps that length by dropping the oldest
                // entry, and the count limits how many undos are possible.
                for(int i = 0; i < 10; i++)
                {
                    FieldState FS = new FieldState(Mode);
                    for(int j = 0; j < 2; j++)
                    {
                        Tile NewTile = FieldHelper.GetNewRandomTile(FS.Field);
                        // The pause spaces the two calls so that the tick-based seed inside
                        // GetNewRandomTile differs between them.
                        if(j == 0)
                            Thread.Sleep(20);
                        if(NewTile != null && NewTile.Value > FS.MaxTile)
                            FS.MaxTile = NewTile.Value;
                    }
                    History.Add(FS);
                }
            }

            ScaleAnimation Animation = new ScaleAnimation();
            FieldState FirstState =  new FieldState(Mode);

            for(int i = 0; i < 2; i++)
            {
                Tile NewTile = FieldHelper.GetNewRandomTile(FirstState.Field);
                if(i == 0)
                    Thread.Sleep(20);
                if(NewTile == null)
                    continue;

                if(NewTile.Value > FirstState.MaxTile)
                    FirstState.MaxTile = NewTile.Value;

                View.Children.Add(NewTile);
                Animation.AddAsShow(NewTile);
            }

            // Mode X adds a third tile with the fixed value 24. Its value is not counted in
            // MaxTile.
            if(Mode == GameMode.X)
            {
                Tile NewTile = FieldHelper.GetNewRandomTile(FirstState.Field, 24);
                if(NewTile != null)
                {
                    View.Children.Add(NewTile);
                    Animation.AddAsShow(NewTile);
                }
            }

            History.Insert(0, FirstState);

            Animation.Play();
        }
        /// <summary>
        /// Триггер события PropertyChanged
        /// </summary>
        /// <param name="propertyName">Имя свойства</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot lead to invoking null.
            var Event = PropertyChanged;
            if(Event != null)
                Event(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
