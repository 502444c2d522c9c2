/*
 * Declares EndGame, a public delegate field called directly on a win or loss, plus the state
 * history whose first entry is the current board and the move counter that Swipe increments.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using G2048Plus.Game.System;
using G2048Plus.Game.Addons;
using G2048Plus.Game.Animation;

namespace G2048Plus.Game
{
    partial class GameEngine
    {
        #region Classes
        public delegate void EndEventHandler();
        #endregion
        #region Fields
        public EndEventHandler EndGame;

        private List<FieldState> History;
        private int Moves;
        #endregion
        #region Interface
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
