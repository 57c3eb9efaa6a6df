/*
 * Builds a fixed set of fifteen grids at construction and serves them by index. For each grid, the
 * constructor fills one collision string array and one draw string array. It then passes them,
 * with four counts and a flag, through the AddMegaGrid overloads, which wrap them in a new
 * MegaGrid appended to ListOfMegaGrids. Grids are appended in source order, so a grid's position
 * in the list is the number GetMegaGrid takes. The shorter overloads supply 1 for every count and
 * false for the flag, and only the longest overload touches the list.
 */
namespace SuperTransformation {
    using SilverArcade.SilverSprite;
    using SilverArcade.SilverSprite.AI;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Holds no state beyond the list. Every grid is created eagerly, so constructing a loader
    /// builds all fifteen at once.
    /// </summary>
    public class MegaGridLoader {
        /// <summary>
        /// Public and mutable, so callers can add, remove or reorder entries. Any such change
        /// shifts the numbering that GetMegaGrid relies on.
        /// </summary>
        public List<MegaGrid> ListOfMegaGrids;

        /// <summary>
        /// Every grid below follows the same steps: assign a fresh twelve-string collision array
        /// and a fresh twelve-string draw array, then call one AddMegaGrid overload. The two arrays
        /// of a grid are laid out alike, and their P, @ and W entries sit in the same row and
        /// column. They differ mainly in wall codes: where the collision array has B#, B&gt; or
        /// B&lt;, the draw array often has BE, BZ, B3, BH, BN or BU.
        /// </summary>
        public MegaGridLoader() {

            // Created before any AddMegaGrid call, since every overload ends by adding to this
            // list.
            ListOfMegaGrids = new List<MegaGrid>();

            // The two locals are reassigned for each grid. Each assignment builds a new array, so
            // grids added earlier keep their own arrays and never see later contents.
            string[] tempCollisionBlockDescription;
            string[] tempDrawBlockDescription;

            /* MEGAGRID 0 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>      P>      B#        @0          B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};

            // Grid 0's draw array repeats the single P> and @0 entries of the collision array. Its
            // outer frame and its one interior column use BH, BN, BU, BE, BZ and B3 in place of
            // B#, B> and B<.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH              BH                    BH",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BU      P>      BU        @0          BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Becomes index 0. The four integers bind by position to PlayerHorizontalCount 2,
            // PlayerVerticalCount 0, PlayerClockwiseCount 0 and PlayerCounterClockwiseCount 0.
            // This overload fills WormResetable with false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 2, 0, 0, 0);

            /* MEGAGRID 1 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>                            @2      B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>    P>                              B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};

            // Grid 1 has no interior walls in either array. Apart from the frame codes, its only
            // entries are @2 in the third row and P> in the eleventh, placed identically in both
            // arrays.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH                            @2      BH",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BU    P>                              BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Index 1 gets horizontal and vertical counts of 2 and both rotation counts of 0.
            // WormResetable defaults to false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 2, 2, 0, 0);

            /* MEGAGRID 2 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>      @2      B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#                    B<",
                                                         "B>              B#        P<          B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};

            // Grid 2 keeps grid 0's single interior column but moves the entries: @2 is near the
            // top left and P< is near the bottom right. P< appears elsewhere only in grid 4.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH      @2      BH                    BH",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BN              BN                    BN",
                                                    "BU              BU        P<          BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Index 2 gets horizontal 2, vertical 0, clockwise 2 and counterclockwise 2, so both
            // rotation counts are set while the vertical count is not. WormResetable is false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 2, 0, 2, 2);

            /* MEGAGRID 3 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>      B#        P>        B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#B#B#B#B#B#B#B#B#B#B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#@3                B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};

            // Grid 3 has two interior columns joined by a horizontal bar. In the draw array the
            // bar becomes a BE, BZ to B3 run and the column ends become BU, the same pattern the
            // outer frame uses. P> sits in the third row, and @3 sits directly right of the left
            // column.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH      BH        P>        BH        BH",
                                                    "BN      BN                  BN        BN",
                                                    "BN      BNBEBZBZBZBZBZBZBZB3BN        BN",
                                                    "BN      BN                  BN        BN",
                                                    "BN      BN                  BN        BN",
                                                    "BN      BN@3                BN        BN",
                                                    "BN      BU                  BU        BN",
                                                    "BN                                    BN",
                                                    "BU                                    BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Uses the two-array overload, so index 3 receives 1 for every count and WormResetable
            // false through the six-parameter overload.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription);

            /* MEGAGRID 4 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>      @2                            B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>  W>                                B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                          P<        B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};

            // Grid 4 is split by a full-width wall in the seventh row. The part above holds @2 and
            // W>, and the part below holds P<. The draw array draws that wall with the same BE, BZ
            // to B3 run used for the top and bottom edges.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH      @2                            BH",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BU  W>                                BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH                                    BH",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BU                          P<        BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Index 4 passes 2, 2, 1 and 1, so all four counts are non-zero. WormResetable is
            // false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 2, 2, 1, 1);

            /* MEGAGRID 5 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>                                    B<",
                                                         "B>                            W>@0    B<",
                                                         "B>                            B#B#    B<",
                                                         "B>                      B#B#          B<",
                                                         "B>                B#B#                B<",
                                                         "B>          B#B#                      B<",
                                                         "B>    B#B#                        P>  B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>B^B^B^B^B^B^B^B^B^B^B^B^B^B^B^B^B^B^B<"};

            // Grid 5's collision bottom row has B^ between its edge codes, which no other grid's
            // bottom row has across its full width. Its interior is a series of B#B# pairs
            // stepping diagonally, and each pair becomes BEB3 in the draw array. Unlike most
            // grids, its draw array's first row keeps the collision array's B> and B< edges.
            tempDrawBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH                                    BH",
                                                    "BN                            W>@0    BN",
                                                    "BN                            BEB3    BN",
                                                    "BN                      BEB3          BN",
                                                    "BN                BEB3                BN",
                                                    "BN          BEB3                      BN",
                                                    "BN    BEB3                        P>  BN",
                                                    "BN                                    BN",
                                                    "BU                                    BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Uses the two-array overload again, so index 5 gets 1 for all four counts and
            // WormResetable false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription);

            /* MEGAGRID 6 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>  P>  B#                    B#  @0  B<",
                                                         "B>B#B#B#B#                    B#B#B#B#B<"};

            // Grid 6's draw array is nearly a copy of its collision array and keeps B#, B> and B<
            // instead of switching codes. The only difference is two extra B# entries in the draw
            // array's tenth row, directly above the columns beside P> and @0. In both arrays the
            // bottom row has a gap of spaces in the middle.
            tempDrawBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                    "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                    "B>                                    B<",
                                                    "B>                                    B<",
                                                    "B>                                    B<",
                                                    "B>                                    B<",
                                                    "B>                                    B<",
                                                    "B>                                    B<",
                                                    "B>                                    B<",
                                                    "B>      B#                    B#      B<",
                                                    "B>  P>  B#                    B#  @0  B<",
                                                    "B>B#B#B#B#                    B#B#B#B#B<"};

            // Index 6 sets only the horizontal count, to 7, the largest horizontal value in this
            // loader. The other three counts are 0, and WormResetable is false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 7, 0, 0, 0);

            /* MEGAGRID 7 */
            tempCollisionBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                         "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                         "BH                          B#        BH",
                                                         "BN                            B#      BN",
                                                         "BN        B#B#B#B#B#B#        B#      BN",
                                                         "BN      B#            B#              BN",
                                                         "BN    B#              B#              BN",
                                                         "BN    B#      B#P>    B#      B#      BN",
                                                         "BN    B#      B#B#B#B#        B#      BN",
                                                         "BN    B#                    B#  W>    BN",
                                                         "BU  @0  B#                B#          BU",
                                                         "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Grid 7's collision array already uses the BE, BZ, B3, BH, BN and BU frame codes,
            // which apart from grid 12 appear only in draw arrays. Its two arrays therefore share
            // the same outer frame. They differ only in the interior walls, where the draw array
            // turns several B# runs into BE/BZ/B3 and BH/BN/BU sequences.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH                          B#        BH",
                                                    "BN                            BH      BN",
                                                    "BN        BEBZBZBZBZB3        BU      BN",
                                                    "BN      B#            BH              BN",
                                                    "BN    BH              BN              BN",
                                                    "BN    BN      B#P>    BU      BH      BN",
                                                    "BN    BN      BEBZBZB3        BU      BN",
                                                    "BN    BU                    B#  W>    BN",
                                                    "BU  @0  B#                B#          BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Index 7 leaves horizontal, vertical and clockwise at 0 and sets the counterclockwise
            // count to 10, the largest count passed anywhere in this constructor. WormResetable is
            // false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 0, 0, 0, 10);

            /* MEGAGRID 8 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>                P>                  B<",
                                                         "B>                                    B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#        @1B#      B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>                                    B<",
                                                         "B>                                    B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};

            // Grid 8 has two interior columns and a single B# directly after @1. The draw array
            // turns the columns into BH, BN and BU codes but leaves that lone B# unchanged. @1
            // appears in no other grid.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH                P>                  BH",
                                                    "BN                                    BN",
                                                    "BN      BH                  BH        BN",
                                                    "BN      BN                  BN        BN",
                                                    "BN      BN        @1B#      BN        BN",
                                                    "BN      BN                  BN        BN",
                                                    "BN      BU                  BU        BN",
                                                    "BN                                    BN",
                                                    "BU                                    BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};

            // Uses the two-array overload, which makes index 8 the third grid, after grids 3 and
            // 5, that gets 1 for every count.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription);

            /* MEGAGRID 9 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "P>                                W>  @0",
                                                         "B^B^B^            B^B^B^B^        B^B^B^"};

            // Grid 9 has no side borders: from the third row down, the edge columns are spaces,
            // and P> starts its row while @0 ends it. The bottom row is three groups of B^
            // separated by spaces. The draw array renders those groups with AE, AZ and A3 codes,
            // the first A-prefixed codes in this constructor.
            tempDrawBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                    "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "P>                                W>  @0",
                                                    "AEAZA3            AEAZAZA3        AEAZA3"};

            // Index 9 passes WormResetable false explicitly, which gives the same result as the
            // six-parameter overload. It sets the horizontal count to 2 and the other three counts
            // to 1.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 2, 1, 1, 1, false);

            /* MEGAGRID 10 */
            tempCollisionBlockDescription = new string[]{"B#B#B#          B#B#B#B#B#B#B#B#B#B#B#B#",
                                                         "B#B#B#            B#B#B#B#B#B#B#B#B#B#B#",
                                                         "B#  @2                                B#",
                                                         "B#                                P2  B#",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "B#                                    B#",
                                                         "B#                                    B#",
                                                         "B#                                    B#",
                                                         "B#B#B#B#B#B#                B#B#B#B#B#B<"};

            // Grid 10 uses plain B# for its walls instead of the B> and B< frame codes, and those
            // walls have openings. There is a gap in the top two rows, four fully blank rows in
            // the middle, and a gap in the bottom row. It holds @2 near the top left and P2,
            // rather than P> or P<, near the top right.
            tempDrawBlockDescription = new string[]{"B#B#B#B#        B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "B#B#B#B#          B#B#B#B#B#B#B#B#B#B#B#",
                                                    "B#  @2                                B#",
                                                    "B#                                P2  B#",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "B#                                    B#",
                                                    "B#                                    B#",
                                                    "B#                                    B#",
                                                    "B#B#B#B#B#B#                B#B#B#B#B#B#"};

            // Index 10 gets horizontal 0, vertical 5, clockwise 5 and counterclockwise 5.
            // WormResetable is false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 0, 5, 5, 5);

            /* MEGAGRID 11 */
            tempCollisionBlockDescription = new string[]{"                  B#B#B#B#B#B#B#B#B#B#B<",
                                                         "                    B#B#B#B#B#B#B#B#B#B<",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "      @0                                ",
                                                         "      B^                                ",
                                                         "                                        ",
                                                         "                                    P2  "};

            // Grid 11 is mostly spaces. Blocks appear only in the top two rows, which start
            // partway across and end with B<, and as a single B^ directly under @0. The draw array
            // shows that B^ as A#. P2 sits near the right end of the last row, which has no wall.
            tempDrawBlockDescription = new string[]{"                  B#B#B#B#B#B#B#B#B#B#B<",
                                                    "                    B#B#B#B#B#B#B#B#B#B<",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "      @0                                ",
                                                    "      A#                                ",
                                                    "                                        ",
                                                    "                                    P2  "};

            // Index 11 is the first grid added with WormResetable true. It gets 0 for the
            // horizontal and vertical counts and 5 for both rotation counts.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 0, 0, 5, 5, true);

            /* MEGAGRID 12 */
            tempCollisionBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                         "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                         "BH                                    BH",
                                                         "BN@3  P2                              BN",
                                                         "BN                                    BN",
                                                         "BN                                    BN",
                                                         "BN                                    BN",
                                                         "BN                    B#B#B#B#B#B#B#B#BN",
                                                         "BN                    B#              BN",
                                                         "BN                                W>  BN",
                                                         "BU                                    BU",
                                                         "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};


            // Like grid 7, grid 12 puts the BE/BZ/B3 and BH/BN/BU frame in its collision array
            // too. @3 and P2 share the fourth row. A run of B# in the eighth row becomes BE, BZ to
            // B3 in the draw array, while the single B# beneath it stays as it is.
            tempDrawBlockDescription = new string[]{"B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3",
                                                    "BH                                    BH",
                                                    "BN@3  P2                              BN",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BN                                    BN",
                                                    "BN                    BEBZBZBZBZBZBZB3BN",
                                                    "BN                    B#              BN",
                                                    "BN                                W>  BN",
                                                    "BU                                    BU",
                                                    "BEBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZBZB3"};


            // For index 12, only the vertical count is non-zero, at 2, and WormResetable is true.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 0, 2, 0, 0, true);

            /* MEGAGRID 13 */
            tempCollisionBlockDescription = new string[]{"                B#B#B#B#B#        B#B#B#",
                                                         "                B#B#B#B#B#        B#B#B#",
                                                         "                                  @2    ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "                                        ",
                                                         "          B#                            ",
                                                         "  B#  P>  B#                            ",
                                                         "  B#B#B#B#B#                            "};

            // Grid 13 has no surrounding frame. Its walls are two blocks along the top separated
            // by a gap, plus a U-shaped group of B# around P> at the bottom left. The draw array
            // matches the collision array except in the last row, where the B# run becomes
            // AEAZAZAZA3.
            tempDrawBlockDescription = new string[]{"                B#B#B#B#B#        B#B#B#",
                                                    "                B#B#B#B#B#        B#B#B#",
                                                    "                                  @2    ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "                                        ",
                                                    "          B#                            ",
                                                    "  B#  P>  B#                            ",
                                                    "  AEAZAZAZA3                            "};

            // Index 13 repeats grid 1's counts of 2, 2, 0 and 0, with WormResetable false.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 2, 2, 0, 0);

            /* MEGAGRID 14 */
            tempCollisionBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                         "B>                                    B<",
                                                         "B>    P>                      @0      B<",
                                                         "B>    B#B#B#B#          B#B#B#B#B#    B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>      B#                  B#        B<",
                                                         "B>                                    B<",
                                                         "B>              W>                    B<",
                                                         "B>                                    B<",
                                                         "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};


            // Grid 14 keeps the B> and B< framing in both arrays. The only change in its draw
            // array is in the fifth row, where two two-block segments of the B# run become BEB3.
            // P> and @0 share the fourth row, and W> is in the tenth.
            tempDrawBlockDescription = new string[]{"B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                    "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<",
                                                    "B>                                    B<",
                                                    "B>    P>                      @0      B<",
                                                    "B>    B#B#BEB3          BEB3B#B#B#    B<",
                                                    "B>      B#                  B#        B<",
                                                    "B>      B#                  B#        B<",
                                                    "B>      B#                  B#        B<",
                                                    "B>                                    B<",
                                                    "B>              W>                    B<",
                                                    "B>                                    B<",
                                                    "B>B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B#B<"};


            // Index 14 is the last grid the constructor adds, so valid indices after construction
            // run from 0 to 14. This grid sets only the horizontal count, to 1, and WormResetable
            // true.
            AddMegaGrid(tempCollisionBlockDescription, tempDrawBlockDescription, 1, 0, 0, 0, true);
        }

        /// <summary>
        /// The shortest overload supplies 1 for all four counts and forwards to the six-parameter
        /// overload, which then supplies WormResetable false.
        /// </summary>
        public void AddMegaGrid(string[] CollisionBlockDescription, string[] DrawBlockDescription) {
            AddMegaGrid(CollisionBlockDescription, DrawBlockDescription, 1, 1, 1, 1);
        }

        /// <summary>
        /// Forwards with WormResetable false. Grid 9 skips this overload and passes false itself,
        /// with the same effect.
        /// </summary>
        public void AddMegaGrid(string[] CollisionBlockDescription, string[] DrawBlockDescription, int PlayerHorizontalCount, int PlayerVerticalCount, int PlayerClockwiseCount, int PlayerCounterClockwiseCount) {
            AddMegaGrid(CollisionBlockDescription, DrawBlockDescription, PlayerHorizontalCount, PlayerVerticalCount, PlayerClockwiseCount, PlayerCounterClockwiseCount, false);
        }

        /// <summary>
        /// The only overload that changes state. Each call appends, so a grid added after
        /// construction takes the next index, 15 for the first extra one. No argument is checked
        /// here: null arrays or negative counts go straight to the MegaGrid constructor.
        /// </summary>
        public void AddMegaGrid(string[] CollisionBlockDescription, string[] DrawBlockDescription, int PlayerHorizontalCount, int PlayerVerticalCount, int PlayerClockwiseCount, int PlayerCounterClockwiseCount, bool WormResetable) {
            ListOfMegaGrids.Add(new MegaGrid(CollisionBlockDescription, DrawBlockDescription, PlayerHorizontalCount, PlayerVerticalCount, PlayerClockwiseCount, PlayerCounterClockwiseCount, WormResetable));
        }

        /// <summary>
        /// Looks up a grid by position. ElementAt on a List uses its indexer, so a negative or
        /// too-large number, such as 15 right after construction, throws
        /// ArgumentOutOfRangeException rather than returning null.
        /// </summary>
        public MegaGrid GetMegaGrid(int MegaGridNumber) {
            return ListOfMegaGrids.ElementAt(MegaGridNumber);
        }
    }
}
