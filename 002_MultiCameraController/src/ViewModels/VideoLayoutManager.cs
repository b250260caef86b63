/*
 * Holds the video tile layouts for each display type on a grid of six rows by six columns, shared
 * through the single static Instance. LayoutType selects which array Layouts returns, and
 * VideoCount and Resolution are derived from the same choice, so changing LayoutType changes all
 * three together. Each LayoutInfo places one video by its top-left cell and its row and column
 * spans.
 */
using MultiCameraController.Models.States;
using System;
using System.Linq;

namespace MultiCameraController.ViewModels
{
    public class VideoLayoutManager
    {
        private readonly LayoutInfo[] _onlyOneLayouts = new[]
        {
            new LayoutInfo{ Row = 0, Column = 0, RowSpan = 6, ColumnSpan = 6 },
        };

        /// <summary>
        /// Four equal 3x3 tiles that fill the 6x6 grid.
        /// </summary>
        private readonly LayoutInfo[] _twoByTwoLayouts = new[]
        {
            new LayoutInfo{ Row = 0, Column = 0, RowSpan = 3, ColumnSpan = 3 },
            new LayoutInfo{ Row = 0, Column = 3, RowSpan = 3, ColumnSpan = 3 },
            new LayoutInfo{ Row = 3, Column = 0, RowSpan = 3, ColumnSpan = 3 },
            new LayoutInfo{ Row = 3, Column = 3, RowSpan = 3, ColumnSpan = 3 },
        };

        private readonly LayoutInfo[] _threeByThreeLayouts = new[]
        {
            new LayoutInfo{ Row = 0, Column = 0, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 0, Column = 2, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 0, Column = 4, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 2, Column = 0, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 2, Column = 2, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 2, Column = 4, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 4, Column = 0, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 4, Column = 2, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 4, Column = 4, RowSpan = 2, ColumnSpan = 2 },
        };

        /// <summary>
        /// One 4x4 tile at the top left, two 2x2 tiles down its right side and three along the
        /// bottom: six tiles covering all 36 cells (16 + 5×4).
        /// </summary>
        private readonly LayoutInfo[] _oneAndFiveLayouts = new[]
        {
            new LayoutInfo{ Row = 0, Column = 0, RowSpan = 4, ColumnSpan = 4 },
            new LayoutInfo{ Row = 0, Column = 4, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 2, Column = 4, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 4, Column = 0, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 4, Column = 2, RowSpan = 2, ColumnSpan = 2 },
            new LayoutInfo{ Row = 4, Column = 4, RowSpan = 2, ColumnSpan = 2 },
        };

        /// <summary>
        /// Defaults to the nine-tile grid.
        /// </summary>
        public ImageDisplayType LayoutType { get; set; } = ImageDisplayType.D3x3;
        public static VideoLayoutManager Instance { get; } = new();

        private VideoLayoutManager()
        {
        }

        /// <summary>
        /// Any type without its own array, D1x1 included, falls back to the single full-grid tile.
        /// </summary>
        public LayoutInfo[] Layouts
        {
            get
            {
                return LayoutType switch
                {
                    ImageDisplayType.D2x2 => _twoByTwoLayouts,
                    ImageDisplayType.D3x3 => _threeByThreeLayouts,
                    ImageDisplayType.L1S5 => _oneAndFiveLayouts,
                    _ => _onlyOneLayouts,
                };
            }
        }

        /// <summary>
        /// Tile count of the current layout: 1, 4, 9 or 6 for D1x1, D2x2, D3x3 and L1S5.
        /// </summary>
        public int VideoCount
        {
            get
            {
                return Layouts.Count();
            }
        }

        /// <summary>
        /// Tiles per grid side; L1S5 reports 3 because its small tiles are two cells, one third of
        /// the six-cell width. Unlike Layouts, an unlisted type throws here instead of falling
        /// back.
        /// </summary>
        public int Resolution
        {
            get
            {
                return LayoutType switch
                {
                    ImageDisplayType.D1x1 => 1,
                    ImageDisplayType.D2x2 => 2,
                    ImageDisplayType.D3x3 => 3,
                    ImageDisplayType.L1S5 => 3,
                    _ => throw new ArgumentException($"Invalid type [{LayoutType}]"),
                };
            }
        }
    }
}
