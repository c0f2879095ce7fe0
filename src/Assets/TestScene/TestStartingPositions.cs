/*
 * Builds a fixed catalogue of test scenarios, each placing up to three teammates and three
 * opponents at chosen points, with a text description and an intended behaviour.
 * TestStartingPositions fills its public list in its constructor by calling FillStartingPositions,
 * so the list is complete as soon as an instance exists. Each entry is a StartingPositionClass, a
 * plain holder whose constructor copies its eight arguments into settable properties. The list
 * index is a scenario's only identity, since several entries share the same description text.
 */
using UnityEngine;
using System.Collections.Generic;
using Rand = UnityEngine.Random;

namespace Assets.TestScene
{
    public class TestStartingPositions
    {
        /// <summary>
        /// Entries keep insertion order, so a consumer stepping through by index sees scenarios in
        /// the order FillStartingPositions adds them; appending keeps existing indices, while
        /// inserting in the middle shifts every later one.
        /// </summary>
        public List<StartingPositionClass> startingPositionsList = new List<StartingPositionClass>();

        public TestStartingPositions()
        {
            FillStartingPositions();
        }

        /// <summary>
        /// Adds thirty entries, each passing teammate1 to teammate3 and then opponent1 to
        /// opponent3; Vector3.zero is stored as an ordinary position, with no flag setting it apart
        /// from a chosen point.
        /// </summary>
        void FillStartingPositions()
        {
            // The first four scenarios keep both players near the x = 50 line with y at 0.1 and
            // vary the gap along z: here teammate1 is at z 11 and opponent1 at z 10.6, 0.5 off in
            // x, and the next three are 3 apart (15 to 12) and 0.8 apart (15 to 14.2, 17 to 16.2).
            startingPositionsList.Add(new StartingPositionClass("Defender is just behind attacker, with no time to spare", "First aim 1m to right of attacker, then aim straight at ball when clear. Don't drift too far off attacker line though",
                new Vector3(50, 0.1f, 11), Vector3.zero, Vector3.zero, new Vector3(50.5f, 0.1f, 10.6f), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is just behind attacker, with time to spare", "First aim 1m to right of attacker, then aim straight at ball when clear. Don't drift too far off attacker line though",
                new Vector3(50, 0.1f, 15), Vector3.zero, Vector3.zero, new Vector3(50, 0.1f, 12), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is just behind attacker, with time to spare", "First aim 1m to right of attacker, then aim straight at ball when clear. Don't drift too far off attacker line though",
                 new Vector3(50, 0.1f, 15), Vector3.zero, Vector3.zero, new Vector3(50, 0.1f, 14.2f), Vector3.zero, Vector3.zero));
            
            startingPositionsList.Add(new StartingPositionClass("Defender is just behind attacker, with time to spare", "First aim 1m to right of attacker, then aim straight at ball when clear. Don't drift too far off attacker line though",
                 new Vector3(50, 0.1f, 17), Vector3.zero, Vector3.zero, new Vector3(50, 0.1f, 16.2f), Vector3.zero, Vector3.zero));

            // From here y is 0; here opponent1 is 10 behind along z (15 to 5), while the next two
            // swap roles so teammate1 sits 3 and then 10 behind opponent1.
            startingPositionsList.Add(new StartingPositionClass("Defender is well behind attacker, with time to spare", "First aim 1m to right of attacker, then aim straight at ball when clear.  Don't drift too far off attacker line though",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(50, 0, 5), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Attacker is just behind defender, with time to spare", "First aim 1m to right of attacker, then aim straight at ball when clear.  Don't drift too far off attacker line though",
             new Vector3(50, 0, 12), Vector3.zero, Vector3.zero, new Vector3(50, 0, 15), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Attacker is well behind defender, with time to spare", "First aim 1m to right of attacker, then aim straight at ball when clear. Don't drift too far off attacker line though",
             new Vector3(50, 0, 5), Vector3.zero, Vector3.zero, new Vector3(50, 0, 15), Vector3.zero, Vector3.zero));

            // Up to the 'way ahead' pair these come in mirrored pairs: teammate1 stays at (50, 0,
            // 15) and opponent1 sits 2 units either side at x 48 or 52, at z 13, 15, 17 or 21,
            // that is 2 behind, level, 2 ahead and 6 ahead.
            startingPositionsList.Add(new StartingPositionClass("Defender is behind attacker, but to the left side (full vision to target)", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 13), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is behind attacker, but to the right side (full vision to target)", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(52, 0, 13), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is level with attacker, but to the left side", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 15), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is level with attacker, but to the right side", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(52, 0, 15), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is just ahead of attacker, but to the left side", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 17), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is just ahead of attacker, but to the right side", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(52, 0, 17), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is way ahead of attacker, but to the left side", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 21), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is way ahead of attacker, but to the right side", "Run straight at target",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(52, 0, 21), Vector3.zero, Vector3.zero));

            // These four put opponent1 farther off in differing directions; for example (60, 0,
            // 30) is 10 across and 15 along from teammate1, and (50, 0, 55) is 40 along.
            startingPositionsList.Add(new StartingPositionClass("Defender is coming from another side than attacker, and is not closer", "Defender should try to block player path",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(60, 0, 30), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is coming from another side than attacker, and is closer", "Defender should try to block player path",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(50, 0, 35), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is coming from another side than attacker, and isn't closer", "Defender should try to block player path",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(65, 0, 25), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender is coming from another side than attacker, and isn't closer", "Defender should try to block player path",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(50, 0, 55), Vector3.zero, Vector3.zero));

            // From here second slots are filled and testIntention is empty; this entry adds
            // opponent2 at (50, 0, 10), and the next also sets teammate2 at (60, 0, 25).
            startingPositionsList.Add(new StartingPositionClass("2nd defender can make it to contest in time, and is behind an attacker", "",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 12), new Vector3(50, 0, 10), Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("2nd defender can make it to contest in time, and is behind an attacker", "",
             new Vector3(50, 0, 15), new Vector3(60, 0, 25), Vector3.zero, new Vector3(48, 0, 12), new Vector3(65, 0, 25), Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("2nd defender can make it to contest in time, and is not behind an attacker", "",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 12), new Vector3(50, 0, 15), Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("2nd defender can make it to contest in time, and is not behind an attacker", "",
             new Vector3(50, 0, 15), new Vector3(60, 0, 25), Vector3.zero, new Vector3(48, 0, 12), new Vector3(65, 0, 30), Vector3.zero));

            // This and the next three pair (50, 0, 15) with a far point at z 0 or z 52; the later
            // two swap sides, so teammate1 gets the far point opponent1 has here.
            startingPositionsList.Add(new StartingPositionClass("Defender can't make contest, but attacker can", "",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 0), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender can't make contest, but attacker can", "",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 52), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender can make contest, but attacker can't", "",
             new Vector3(48, 0, 0), Vector3.zero, Vector3.zero, new Vector3(50, 0, 15), Vector3.zero, Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Defender can make contest, but attacker can't", "",
             new Vector3(48, 0, 52), Vector3.zero, Vector3.zero, new Vector3(50, 0, 15), Vector3.zero, Vector3.zero));

            // The final three keep teammate1 and opponent1 2 apart in x at z 15 and put a second
            // player 15 behind at z 0; the middle one adds teammate2 at (50, 0, 0), and the last
            // keeps only teammate2 there, at (48, 0, 0).
            startingPositionsList.Add(new StartingPositionClass("Primary pair can make contest, defender 2 can't", "",
             new Vector3(50, 0, 15), Vector3.zero, Vector3.zero, new Vector3(48, 0, 15), new Vector3(48, 0, 0), Vector3.zero));
             
            startingPositionsList.Add(new StartingPositionClass("Primary pair can make contest, defender 2 can't with 2nd attacker can't", "",
             new Vector3(50, 0, 15), new Vector3(50, 0, 0), Vector3.zero, new Vector3(48, 0, 15), new Vector3(48, 0, 0), Vector3.zero));

            startingPositionsList.Add(new StartingPositionClass("Primary pair can make contest, defender 2 can't with 2nd attacker can't", "",
             new Vector3(50, 0, 15), new Vector3(48, 0, 0), Vector3.zero, new Vector3(48, 0, 15), Vector3.zero, Vector3.zero));

        }
    }

    /// <summary>
    /// Holds one scenario: two strings and six positions, all public and settable after
    /// construction.
    /// </summary>
    public class StartingPositionClass
    {
        /// <summary>
        /// Arguments map one to one, in order, onto the properties; since all six positions are
        /// Vector3, a swapped teammate and opponent order still compiles.
        /// </summary>
        public StartingPositionClass(string TestDescription, string TestIntention, Vector3 Teammate1, Vector3 Teammate2, Vector3 Teammate3,
            Vector3 Opponent1, Vector3 Opponent2, Vector3 Opponent3)
        {
            testDescription = TestDescription;
            testIntention = TestIntention;
            teammate1 = Teammate1;
            teammate2 = Teammate2;
            teammate3 = Teammate3;
            opponent1 = Opponent1;
            opponent2 = Opponent2;
            opponent3 = Opponent3;

        }

        /// <summary>
        /// Vector3 is a struct, so reading any of these positions returns a copy, and changing that
        /// copy leaves the stored scenario unchanged.
        /// </summary>
        public string testDescription { get; set; }
        public string testIntention { get; set; }
        public Vector3 teammate1 { get; set; }
        public Vector3 teammate2 { get; set; }
        public Vector3 teammate3 { get; set; }
        public Vector3 opponent1 { get; set; }
        public Vector3 opponent2 { get; set; }
        public Vector3 opponent3 { get; set; }


    }
}
