/*
 * Persists the engine to isolated storage and rebuilds it. Save writes the mode, status fields and
 * every History state to game.saveX. Load reads them back into an engine built with restore set,
 * shows tiles for the first state only, adds a pending spawn tile and re-runs the end-of-game
 * check. LoadOld reads the older game.save layout of a current field plus at most one earlier one.
 * It deletes that file after a successful read. All three swallow failures: Save silently, and the
 * loaders by returning null.
 */
using System.IO;
using System.IO.IsolatedStorage;
using TileControl;

using G2048Plus.Game.System;
using G2048Plus.Game.Animation;

namespace G2048Plus.Game
{
    partial class GameEngine
    {
        /// <summary>
        /// Passing null deletes the save file instead of writing one. The layout is: mode byte,
        /// State, Moves, IsCheckWin, IsNeedTile, then for each state its score, maximum tile and
        /// FieldSize squared cells, with i as the outer index.
        /// </summary>
        public static void Save(GameEngine game)
        {
            try
            {
                IsolatedStorageFile ISF = IsolatedStorageFile.GetUserStoreForApplication();
                if(game == null)
                {
                    ISF.DeleteFile("game.saveX");
                    return;
                }
                IsolatedStorageFileStream ISFS =
                    new IsolatedStorageFileStream("game.saveX", FileMode.Create, ISF);
                BinaryWriter bw = new BinaryWriter(ISFS);
                bw.Write((byte)game.Mode);

                bw.Write(game.State);
                bw.Write(game.Moves);
                bw.Write(game.IsCheckWin);
                bw.Write(game.IsNeedTile);

                // States are written from History[0] onward, so the current board comes first and
                // Load restores the same order.
                foreach(FieldState FS in game.History)
                {
                    bw.Write(FS.Score);
                    bw.Write(FS.MaxTile);

                    for(int i = 0; i < game.FieldSize; i++)
                    {
                        for(int j = 0; j < game.FieldSize; j++)
                            bw.Write(FS.Field[i, j]);
                    }
                }
                bw.Close();
            }
            catch{}
        }
        public static GameEngine Load()
        {
            try
            {
                IsolatedStorageFile ISF = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream ISFS =
                    new IsolatedStorageFileStream("game.saveX", FileMode.Open, ISF);
                BinaryReader br = new BinaryReader(ISFS);

                GameMode Mode = (GameMode)br.ReadByte();
                // restore keeps the constructor from adding starting tiles or setting State and
                // the flags, which the following reads supply.
                GameEngine engine = new GameEngine(Mode, true);
                engine.State = br.ReadInt32();
                engine.Moves = br.ReadInt32();
                engine.IsCheckWin = br.ReadBoolean();
                engine.IsNeedTile = br.ReadBoolean();

                // States are read until the stream ends. A record cut short throws here and is
                // dropped, while complete records read before it are kept.
                try
                {
                    while(br.BaseStream.Position < br.BaseStream.Length)
                    {
                        int iScore = br.ReadInt32(), iMaxTile = br.ReadInt32();
                        int[,] iField = new int[engine.FieldSize, engine.FieldSize];

                        for(int i = 0; i < engine.FieldSize; i++)
                        {
                            for(int j = 0; j < engine.FieldSize; j++)
                            {
                                int value = br.ReadInt32();
                                if(value == 0)
                                    continue;

                                Tile NewTile = new Tile(value,
                                    FieldHelper.GetCoord(i, engine.FieldSize),
                                    FieldHelper.GetCoord(j, engine.FieldSize), engine.FieldSize);
                                iField[i, j] = value;

                                // Only the first record, the current board, gets controls on the
                                // canvas. Later records serve only as undo data.
                                if(engine.History.Count == 0)
                                    engine.View.Children.Add(NewTile);
                            }
                        }
                        engine.History.Add(new FieldState(iField, iScore, iMaxTile));
                    }
                }
                catch{}
                br.Close();

                // A save taken after a move but before its spawn still owes a tile. The tile is
                // placed here without animation.
                if(engine.IsNeedTile)
                {
                    Tile NewTile = FieldHelper.GetNewRandomTile(engine.Field);
                    if(NewTile != null)
                    {
                        engine.IsNeedTile = false;
                        engine.View.Children.Add(NewTile);
                    }
                }
                // Re-checks win or loss for the restored board. The null argument suppresses
                // sounds.
                engine.OnScaleAnimationComplete(null);

                return engine;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Reads the older layout: a mode marker, a field, its score, an int that is skipped,
        /// State, IsCheckWin and IsNeedTile, then an optional second field with its score. Maximum
        /// tiles are recomputed from the cells. Moves is not stored, so it stays zero.
        /// </summary>
        public static GameEngine LoadOld()
        {
            try
            {
                IsolatedStorageFile ISF = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream ISFS =
                    new IsolatedStorageFileStream("game.save", FileMode.Open, ISF);
                BinaryReader br = new BinaryReader(ISFS);

                int Value = br.ReadInt32();
                // A marker of 5 selects Five. Any other value opens the game as Practice.
                GameMode Mode = Value == 5? GameMode.Five: GameMode.Practice;
                GameEngine engine = new GameEngine(Mode, true);

                int iMaxTile = 0;

                int[,] iField = new int[engine.FieldSize, engine.FieldSize];
                for(int i = 0; i < engine.FieldSize; i++)
                {
                    for(int j = 0; j < engine.FieldSize; j++)
                    {
                        Value = br.ReadInt32();
                        if(Value == 0)
                            continue;

                        if(Value > iMaxTile)
                            iMaxTile = Value;

                        Tile NewTile = new Tile(Value,
                            FieldHelper.GetCoord(i, engine.FieldSize),
                            FieldHelper.GetCoord(j, engine.FieldSize), engine.FieldSize);
                        iField[i, j] = Value;

                        // History is still empty throughout this loop, so every non-zero cell of
                        // the first field gets a control on the canvas.
                        if(engine.History.Count == 0)
                            engine.View.Children.Add(NewTile);
                    }
                }
                int iScore = br.ReadInt32();
                engine.History.Add(new FieldState(iField, iScore, iMaxTile)); 

                br.ReadInt32();
                engine.State = br.ReadInt32();
                engine.IsCheckWin = br.ReadBoolean();
                engine.IsNeedTile = br.ReadBoolean();

                // The second field becomes History[1], one undo step. If it is absent or
                // incomplete, reading stops and only the current state remains.
                try
                {
                    iMaxTile = 0;

                    iField = new int[engine.FieldSize, engine.FieldSize];
                    for(int i = 0; i < engine.FieldSize; i++)
                    {
                        for(int j = 0; j < engine.FieldSize; j++)
                        {
                            Value = br.ReadInt32();
                            if(Value == 0)
                                continue;

                            if(Value > iMaxTile)
                                iMaxTile = Value;

                            Tile NewTile = new Tile(Value,
                                FieldHelper.GetCoord(i, engine.FieldSize),
                                FieldHelper.GetCoord(j, engine.FieldSize), engine.FieldSize);
                            iField[i, j] = Value;

                            // History already holds the first field here, so these tiles are
                            // created but never placed on the canvas.
                            if(engine.History.Count == 0)
                                engine.View.Children.Add(NewTile);
                        }
                    }
                    iScore = br.ReadInt32();
                    engine.History.Add(new FieldState(iField, iScore, iMaxTile));
                }
                catch{}
                br.Close();

                if(engine.IsNeedTile)
                {
                    Tile NewTile = FieldHelper.GetNewRandomTile(engine.Field);
                    if(NewTile != null)
                    {
                        engine.IsNeedTile = false;
                        engine.View.Children.Add(NewTile);
                    }
                }
                engine.OnScaleAnimationComplete(null);

                // The old file is removed only after the game was rebuilt, so a failed read leaves
                // it in place.
                ISF.DeleteFile("game.save");
                return engine;
            }
            catch
            {
                return null;
            }
        }
    }
}
