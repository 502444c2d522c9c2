/*
 * Grid helpers and a crash log. FieldHelper converts between cell indices and canvas pixels for
 * each board size, finds the tile controls resting near a cell, and places a random tile in a free
 * cell of a field array. CrashReporter keeps one exception report in isolated storage, formats it
 * for display and deletes it.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using TileControl;

namespace G2048Plus.Game.System
{
    public static class FieldHelper
    {
        /// <summary>
        /// Inverse of GetCoord by integer division by the cell pitch. For example, on a 4-cell
        /// board pixel 219 gives index 1.
        /// </summary>
        public static int GetIndex(int coord, int scale)
        {
            switch(scale)
            {
                case 6:
                    return coord / 73;
                case 5:
                    return coord / 88;
                default:
                    return coord / 110;
            }
        }
        /// <summary>
        /// The cell pitch is 73 pixels on a 6-cell board, 88 on 5 and 110 otherwise. Index 2 on a
        /// 4-cell board sits at pixel 220.
        /// </summary>
        public static int GetCoord(int index, int scale)
        {
            switch(scale)
            {
                case 6:
                    return index * 73;
                case 5:
                    return index * 88;
                default:
                    return index * 110;
            }
        }
        /// <summary>
        /// Collects every child whose left and top are both within 30 pixels of the cell origin.
        /// Since 30 is under half the smallest pitch of 73, a resting tile matches only one cell.
        /// </summary>
        public static List<Tile> GetChilds(Canvas canvas, int i, int j, int scale)
        {
            List<Tile> tTiles = new List<Tile>();
            foreach(UIElement Child in canvas.Children)
            {
                Tile thisTile = Child as Tile;
                if(Math.Abs(Canvas.GetLeft(thisTile) - GetCoord(i, scale)) < 30.0
                    && Math.Abs(Canvas.GetTop(thisTile) - GetCoord(j, scale)) < 30.0)
                    tTiles.Add(thisTile);
            }
            return tTiles;
        }
        /// <summary>
        /// Writes the new value straight into field and returns its control. A value of 0 means a
        /// random 2 or 4. Returns null when no cell is free or anything throws.
        /// </summary>
        public static Tile GetNewRandomTile(int[,] field, int value = 0)
        {
            try
            {
                int fSize = field.GetLength(0);
                List<int> free = new List<int>();
                for(int i = 0; i < fSize; i++)
                {
                    for(int j = 0; j < fSize; j++)
                    {
                        if(field[i, j] == 0)
                            free.Add(i * 10 + j);
                    }
                }
                if(free.Count == 0)
                    return null;

                Random rand = new Random(unchecked((int)DateTime.Now.Ticks));

                int nValue = value;
                if(nValue == 0)
                    nValue = rand.NextDouble() < 0.9? 2: 4;
                int index = rand.Next(free.Count);
                int i_new = free[index] / 10, j_new = free[index] - i_new * 10;

                field[i_new, j_new] = nValue;
                return new Tile(nValue,
                    GetCoord(i_new, fSize), GetCoord(j_new, fSize), fSize);
            }
            catch
            {
                return null;
            }
        }
    }
    internal static class CrashReporter
    {
        /// <summary>
        /// Returns the stored report as Exception, Message and State lines, or null if the file is
        /// missing or unreadable.
        /// </summary>
        public static string GetReport()
        {
            try
            {
                IsolatedStorageFile ISF = IsolatedStorageFile.GetUserStoreForApplication();

                IsolatedStorageFileStream ISFS =
                        new IsolatedStorageFileStream("crash.report", FileMode.Open, ISF);
                using BinaryReader br = new BinaryReader(ISFS);

                // Reads three strings; SaveReport writes an empty state when no args are given.
                string exception = br.ReadString(),
                    message = br.ReadString(),
                    state = br.ReadString();

                br.Close();

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Exception: " + exception);
                sb.AppendLine("\nMessage: " + message);
                sb.AppendLine("\nState: " + state);

                return sb.ToString();
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Overwrites any earlier report with the exception text, its message and args, writing an
        /// empty string when args is null. Failures are ignored.
        /// </summary>
        public static void SaveReport(Exception e, string args = null)
        {
            try
            {
                IsolatedStorageFile ISF = IsolatedStorageFile.GetUserStoreForApplication();

                IsolatedStorageFileStream ISFS =
                        new IsolatedStorageFileStream("crash.report", FileMode.Create, ISF);
                BinaryWriter bw = new BinaryWriter(ISFS);

                bw.Write(e.ToString());
                bw.Write(e.Message);
                bw.Write(args ?? "");

                bw.Close();
            }
            catch{}
        }
        public static void DeleteReport()
        {
            try
            {
                IsolatedStorageFile ISF = IsolatedStorageFile.GetUserStoreForApplication();
                ISF.DeleteFile("crash.report");
            }
            catch{}
        }
    }
}
