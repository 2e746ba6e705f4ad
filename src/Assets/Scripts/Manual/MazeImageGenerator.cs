/*
 * Writes each maze's ToSVG text into a "maze" subfolder of baseDir, named by list index, so
 * mazes[0] becomes maze0.svg and mazes[2] becomes maze2.svg. Existing files with those names are
 * overwritten.
 */
using System.Collections.Generic;
using System.IO;
using log4net;

namespace Assets.Scripts.Manual
{
    public class MazeImageGenerator
    {
        protected static ILog logger = LogManager.GetLogger("Build");
        protected static readonly string MAZE_FOLDER = "maze";

        public static void BuildMazeImages(string baseDir, List<Maze> mazes)
        {
            string outDir = Path.Combine(baseDir, MAZE_FOLDER);
            logger.DebugFormat("Generating maze images for {0}", outDir);
            Directory.CreateDirectory(outDir);
            for (int i = 0; i < mazes.Count; i++)
            {
                Maze maze = mazes[i];
                File.WriteAllText(outDir + "/maze" + i + ".svg", maze.ToSVG());
            }
            logger.DebugFormat("Generated {0} maze images.", mazes.Count);
        }
    }
}
