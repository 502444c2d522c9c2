/*
 * Applies player moves to the board and drives the animations that follow. Swipe copies the
 * current field and lets one of four Route methods slide and merge it while queuing per-tile pixel
 * offsets. If anything moved, it stores the result in History and plays the slide. The slide's
 * completion handler syncs the tile controls to the new field and spawns the pending tile in a
 * scale animation, whose own completion handler checks for a win or loss and calls EndGame. Undo
 * drops the current state and runs a two-phase animation that rebuilds the canvas between phases.
 */
using System;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using G2048Plus.Game.System;
using G2048Plus.Game.Animation;
using G2048Plus.Game.Addons;
using TileControl;

namespace G2048Plus.Game
{
    partial class GameEngine
    {
        #region Methods
        /// <summary>
        /// Slides each row left within tField in place and returns the score gained, the largest
        /// merged value and the slide animation. Cells are indexed [column, row]. Columns are
        /// visited left to right so each tile stops against already settled ones, and k ends as
        /// minus the number of cells travelled. Example row 2,2,2,0: the second 2 merges into the
        /// first, giving -4. The third 2 then slides only to column 1 because -4 is not positive.
        /// The row ends as -4,2,0,0 with tScore 4.
        /// </summary>
        private void RouteLeft(int[,] tField, out int tScore, out int tMaxTile, out CanvasAnimation animation)
        {
            tScore = 0;
            tMaxTile = 0;
            animation = CanvasAnimation.Get(false);

            for(int j = 0; j < FieldSize; j++)
            {
                for(int i = 0; i < FieldSize; i++)
                {
                    if(tField[i, j] == 0)
                        continue;

                    int k = 0;
                    while(i + k > 0 && tField[i + k - 1, j] == 0)
                        k--;

                    // A tile merges only with a positive, equal neighbour. After the merge, k
                    // points at that neighbour's cell.
                    if(i + k > 0 && tField[i + k - 1, j] > 0 && tField[i + k - 1, j] == tField[i, j])
                    {
                        k--;
                        int c = tField[i, j] * 2;
                        tScore += c;
                        if(c > tMaxTile)
                            tMaxTile = c;
                        // Both cells are negated, so adding the moving value at the target doubles
                        // it while keeping it negative (-2 plus -2 gives -4). That mark stops a
                        // later equal tile from merging into it again, and Swipe restores the
                        // signs.
                        tField[i + k, j] *= -1;
                        tField[i, j] *= -1;
                    }

                    if(k < 0)
                    {
                        tField[i + k, j] += tField[i, j];
                        tField[i, j] = 0;

                        // The control is looked up at the old position because the canvas has not
                        // moved yet. Its offset is k cells in pixels, negative for a leftward
                        // slide.
                        List<Tile> Tiles = FieldHelper.GetChilds(View, i, j, FieldSize);
                        if(Tiles.Count > 0)
                            animation.Add(Tiles[0], FieldHelper.GetCoord(k, FieldSize));
                    }
                }
            }
        }
        /// <summary>
        /// Same algorithm as RouteLeft but along columns: each column is scanned top to bottom and
        /// tiles move toward row 0.
        /// </summary>
        private void RouteUp(int[,] tField, out int tScore, out int tMaxTile, out CanvasAnimation animation)
        {
            tScore = 0;
            tMaxTile = 0;
            animation = CanvasAnimation.Get(true);

            for(int i = 0; i < FieldSize; i++)
            {
                for(int j = 0; j < FieldSize; j++)
                {
                    if(tField[i, j] == 0)
                        continue;

                    int k = 0;
                    while(j + k > 0 && tField[i, j + k - 1] == 0)
                        k--;

                    if(j + k > 0 && tField[i, j + k - 1] > 0 && tField[i, j + k - 1] == tField[i, j])
                    {
                        k--;
                        int c = tField[i, j] * 2;
                        tScore += c;
                        if(c > tMaxTile)
                            tMaxTile = c;
                        tField[i, j + k] *= -1;
                        tField[i, j] *= -1;
                    }

                    if(k < 0)
                    {
                        tField[i, j + k] += tField[i, j];
                        tField[i, j] = 0;

                        List<Tile> Tiles = FieldHelper.GetChilds(View, i, j, FieldSize);
                        if(Tiles.Count > 0)
                            animation.Add(Tiles[0], FieldHelper.GetCoord(k, FieldSize));
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of RouteLeft: columns are scanned right to left, and k counts cells moved toward
        /// the last column, so offsets are positive.
        /// </summary>
        private void RouteRight(int[,] tField, out int tScore, out int tMaxTile, out CanvasAnimation animation)
        {
            tScore = 0;
            tMaxTile = 0;
            animation = CanvasAnimation.Get(false);

            for(int j = 0; j < FieldSize; j++)
            {
                for(int i = FieldSize - 1; i >= 0; i--)
                {
                    if(tField[i, j] == 0)
                        continue;

                    int k = 0;
                    while(i + k < FieldSize - 1 && tField[i + k + 1, j] == 0)
                        k++;

                    if(i + k < FieldSize - 1 && tField[i + k + 1, j] > 0 && tField[i + k + 1, j] == tField[i, j])
                    {
                        k++;
                        int c = tField[i, j] * 2;
                        tScore += c;
                        if(c > tMaxTile)
                            tMaxTile = c;
                        tField[i + k, j] *= -1;
                        tField[i, j] *= -1;
                    }

                    if(k > 0)
                    {
                        tField[i + k, j] += tField[i, j];
                        tField[i, j] = 0;

                        List<Tile> Tiles = FieldHelper.GetChilds(View, i, j, FieldSize);
                        if(Tiles.Count > 0)
                            animation.Add(Tiles[0], FieldHelper.GetCoord(k, FieldSize));
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of RouteUp: rows are scanned bottom to top and tiles move toward the last row.
        /// </summary>
        private void RouteDown(int[,] tField, out int tScore, out int tMaxTile, out CanvasAnimation animation)
        {
            tScore = 0;
            tMaxTile = 0;
            animation = CanvasAnimation.Get(true);

            for(int i = 0; i < FieldSize; i++)
            {
                for(int j = FieldSize - 1; j >= 0; j--)
                {
                    if(tField[i, j] == 0)
                        continue;

                    int k = 0;
                    while(j + k < FieldSize - 1 && tField[i, j + k + 1] == 0)
                        k++;

                    if(j + k < FieldSize - 1 && tField[i, j + k + 1] > 0 && tField[i, j + k + 1] == tField[i, j])
                    {
                        k++;
                        int c = tField[i, j] * 2;
                        tScore += c;
                        if(c > tMaxTile)
                            tMaxTile = c;
                        tField[i, j + k] *= -1;
                        tField[i, j] *= -1;
                    }

                    if(k > 0)
                    {
                        tField[i, j + k] += tField[i, j];
                        tField[i, j] = 0;

                        List<Tile> Tiles = FieldHelper.GetChilds(View, i, j, FieldSize);
                        if(Tiles.Count > 0)
                            animation.Add(Tiles[0], FieldHelper.GetCoord(k, FieldSize));
                    }
                }
            }
        }
        /// <summary>
        /// A win counts only when some cell holds exactly 2048. Larger values do not match.
        /// </summary>
        private bool CheckWin()
        {
            for(int j = 0; j < FieldSize; j++)
            {
                for(int i = 0; i < FieldSize; i++)
                {
                    if(Field[i, j] == 2048)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A loss is reported only when the board is full and no two orthogonally adjacent cells
        /// are equal, since either condition leaves a legal move.
        /// </summary>
        private bool CheckLose()
        {
            for(int j = 0; j < FieldSize; j++)
            {
                for(int i = 0; i < FieldSize; i++)
                {
                    if(Field[i, j] == 0)
                        return false;

                    if(i > 0)
                    {
                        if(Field[i - 1, j] == 0 || Field[i - 1, j] == Field[i, j])
                            return false;
                    }
                    if(j > 0)
                    {
                        if(Field[i, j - 1] == 0 || Field[i, j - 1] == Field[i, j])
                            return false;
                    }

                    if(i < FieldSize - 1)
                    {
                        if(Field[i + 1, j] == 0 || Field[i + 1, j] == Field[i, j])
                            return false;
                    }
                    if(j < FieldSize - 1)
                    {
                        if(Field[i, j + 1] == 0 || Field[i, j + 1] == Field[i, j])
                            return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Runs after the slide. For every cell it reconciles the controls resting there with the
        /// current Field, then adds any pending new tile, and plays all value changes and the new
        /// tile in one scale animation.
        /// </summary>
        private void OnCanvasAnimationComplete(EventArgs e)
        {
            ScaleAnimation ScaleAnimation = new ScaleAnimation();
            ScaleAnimation.Complete += OnScaleAnimationComplete;

            for(int j = 0; j < FieldSize; j++)
            {
                for(int i = 0; i < FieldSize; i++)
                {
                    List<Tile> Tiles = FieldHelper.GetChilds(View, j, i, FieldSize);
                    if(Tiles.Count == 0)
                        continue;
                    // After a merge two controls share a cell. Extras are removed until one
                    // remains, and that one takes the merged value.
                    while(Tiles.Count > 1)
                    {
                        View.Children.Remove(Tiles[0]);
                        Tiles.RemoveAt(0);
                    }
                    if(Field[j, i] == 0)
                    {
                        View.Children.Remove(Tiles[0]);
                        Tiles.RemoveAt(0);
                    }
                    else if(Tiles[0].Value != Field[j, i])
                    {
                        Tiles[0].Value = Field[j, i];
                        ScaleAnimation.Add(Tiles[0]);
                    }
                }
            }

            if(IsNeedTile)
            {
                // GetNewRandomTile writes into Field, which is History[0]'s array, so the spawned
                // value becomes part of the current state. IsNeedTile stays set if the board is
                // full.
                Tile NewTile = FieldHelper.GetNewRandomTile(Field);
                if(NewTile != null)
                {
                    IsNeedTile = false;
                    NewTile.Opacity = 0;
                    View.Children.Add(NewTile);
                    ScaleAnimation.AddAsShow(NewTile);
                }
            }

            ScaleAnimation.Play();
        }
        /// <summary>
        /// Evaluates the end of the game once tiles have settled. The win test runs first and is
        /// skipped after Continue has turned IsCheckWin off.
        /// </summary>
        private void OnScaleAnimationComplete(EventArgs e)
        {
            if(State != GameState.Game)
                return;

            if(IsCheckWin && CheckWin())
            {
                State = GameState.Win;
                App.Registry.IncGames(Mode, true);
                // A null argument comes from Load and LoadOld, which re-check a restored board
                // without playing a sound.
                if(e != null)
                    GameSound.Play(Addons.Sounds.Win);
                if(EndGame != null)
                    EndGame();
            }
            else if(CheckLose())
            {
                State = GameState.Lose;
                // A loss is recorded only while win checking is still on, so a game already
                // counted as won is not counted again after continuing.
                if(IsCheckWin)
                    App.Registry.IncGames(Mode, false);
                if(e != null)
                    GameSound.Play(Addons.Sounds.Lose);
                if(EndGame != null)
                    EndGame();
            }
        }
        /// <summary>
        /// Second undo phase: it recreates a control for every non-zero cell of the restored Field
        /// at its grid position, then plays the animation with false.
        /// </summary>
        private void OnHideUndoAnimationComplete(EventArgs e)
        {
            View.Children.Clear();

            for(int i = 0; i < FieldSize; i++)
            {
                for(int j = 0; j < FieldSize; j++)
                {
                    int value = Field[i, j];
                    if(value == 0)
                        continue;

                    Tile NewTile = new Tile(value,
                        FieldHelper.GetCoord(i, FieldSize), FieldHelper.GetCoord(j, FieldSize), FieldSize);
                    View.Children.Add(NewTile);
                }
            }

            UndoAnimation ua = new UndoAnimation();
            ua.Add(View, false);
            ua.Play();
        }
        #endregion
        #region Methods-Public
        public void Swipe(Route route)
        {
            if(State != GameState.Game)
                return;

            CanvasAnimation.Dispose();

            // The move works on a copy, so a swipe that moves nothing leaves History untouched.
            int[,] tField = new int[FieldSize, FieldSize];
            Array.Copy(Field, tField, Field.Length);

            int tScore = 0, tMaxTile = 0;
            CanvasAnimation ca = null;
            switch(route)
            {
                case Route.Left:
                    RouteLeft(tField, out tScore, out tMaxTile, out ca);
                    break;
                case Route.Up:
                    RouteUp(tField, out tScore, out tMaxTile, out ca);
                    break;
                case Route.Right:
                    RouteRight(tField, out tScore, out tMaxTile, out ca);
                    break;
                case Route.Down:
                    RouteDown(tField, out tScore, out tMaxTile, out ca);
                    break;
            }

            // An empty animation means no tile moved. In that case no state, score, move count or
            // new tile is produced.
            if(ca != null && ca.Count > 0)
            {
                ca.Complete += OnCanvasAnimationComplete;

                for(int j = 0; j < FieldSize; j++)
                {
                    for(int i = 0; i < FieldSize; i++)
                        tField[i, j] = Math.Abs(tField[i, j]);
                }

                // tMaxTile covers only this move's merges, so the previous maximum is carried
                // over.
                if(MaxTile > tMaxTile)
                    tMaxTile = MaxTile;

                // In Practice the oldest state is dropped and the new one is pushed to the front,
                // keeping History's length. Other modes overwrite their single state.
                if(CanUndo)
                {
                    History.RemoveAt(History.Count - 1);
                    History.Insert(0, new FieldState(tField, Score + tScore, tMaxTile));
                }
                else
                    History[0] = new FieldState(tField, Score + tScore, tMaxTile);

                OnPropertyChanged("Score");

                Moves++;

                App.Registry.SetScore(Mode, Score, MaxTile, Moves);

                // The new random tile is added in OnCanvasAnimationComplete after the slide. The
                // flag is also saved, so Load can add the tile.
                IsNeedTile = true;
                ca.Play();

                GameSound.Play(Addons.Sounds.Move);
            }
        }
        /// <summary>
        /// This is valid only from a win. It turns off further win checks so play can go on.
        /// </summary>
        public void Continue()
        {
            if(State != GameState.Win)
                return;

            IsCheckWin = false;
            State = GameState.Game;
        }
        /// <summary>
        /// Undo drops History[0]. Because Swipe keeps History's count rather than growing it, each
        /// undo permanently reduces how many earlier states remain.
        /// </summary>
        public void Undo()
        {
            if(!CanUndo)
                return;

            // This cancels a pending spawn so no new tile lands on the restored field.
            IsNeedTile = false;
            History.RemoveAt(0);

            OnPropertyChanged("Score");

            UndoAnimation ua = new UndoAnimation();
            ua.Complete += OnHideUndoAnimationComplete;
            // The first phase passes true. OnHideUndoAnimationComplete then rebuilds the tiles and
            // plays the second phase.
            ua.Add(View, true);
            ua.Play();
        }
        #endregion
    }
}
