/*
 * Tests the level 6 papers, the map puzzle and the Morse puzzle in a two-page Book. BuildPuzzle
 * creates 21 map pieces and 18 slots, each slot paired with a letter of the same EngSymbol index.
 * Pieces are moved by mouse drags in the order Begin, TurnUntil and End. Letters go in through
 * DropLetter or through the keyboard cursor. ProbeLevel records the events the puzzle raises, so
 * its facts can check events 13, 14, 16 and 3 without loading another scene. The main fact goes
 * from Joe's walk to the explosion and on to the Comics6 scene.
 */
using System.Collections.Generic;
using System.Linq;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Sym = SymbolPlaceController.EngSymbol;

namespace Game.Tests
{
    public class Level6Tests : LevelTest
    {
        // A level manager that keeps the events the puzzle raises.
        class ProbeLevel : ManagerLvlBase
        {
            /// <summary>
            /// Events in the order they were raised. Facts check membership, or the last one.
            /// </summary>
            public readonly List<int> events = new List<int>();
            public override void EventAdd(int id) { events.Add(id); }
            /// <summary>
            /// Does nothing, so probe facts stay in the current scene.
            /// </summary>
            public override void LoadNextLevel() { }
        }

        PuzzleController puzzle;
        Book book;
        Text hint;
        readonly List<PuzzlePartController> pieces = new List<PuzzlePartController>();
        readonly List<SymbolPlaceController> slots = new List<SymbolPlaceController>();
        /// <summary>
        /// Keyed by symbol, since DropLetter and CursorDrag look letters up by symbol.
        /// </summary>
        readonly Dictionary<Sym, SymbolController> letters = new Dictionary<Sym, SymbolController>();

        static RectTransform Box(string name, Vector2 at, Transform parent = null)
        {
            var rt = (RectTransform)Ui(name, parent).transform;
            // Every box is 10 by 10 at the given anchored position.
            rt.sizeDelta = new Vector2(10, 10);
            rt.anchoredPosition = at;
            return rt;
        }

        // The book as the scene holds it: 21 map pieces on the first page, 18 slots and the letters on the second.
        void BuildPuzzle()
        {
            var go = Ui("Puzzle");
            // Inactive while the Book and PuzzleController get their fields. Pieces and slots are
            // added after activation.
            go.SetActive(false);
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            book = go.AddComponent<Book>();
            book.paperCount = 2;
            go.AddComponent<AutoFlip>().ControledBook = book;
            puzzle = go.AddComponent<PuzzleController>();
            Set(puzzle, "background", Ui("PuzzleBack").AddComponent<Image>());
            Set(puzzle, "partSetParticle", new GameObject("Particles").AddComponent<ParticleSystem>());
            Set(puzzle, "draggingSymbolView", Ui("DraggingSymbol").AddComponent<Text>());
            Set(puzzle, "hint", hint = Ui("Hint").AddComponent<Text>());
            Set(puzzle, "hintPc", "Puzzle/hintPc");
            Set(puzzle, "hintGamepad", "Puzzle/hintGamepad");
            var parts = Ui("Parts").transform;
            Set(puzzle, "parts", parts);
            Set(puzzle, "pageWithParts", Ui("Page2").transform);
            go.SetActive(true);
            for (int i = 0; i < 21; i++)
            {
                // Piece i starts at (500, 20i) and needs (100 + 20i, 100). Piece 3, for example,
                // starts at (500, 60) and belongs at (160, 100).
                var piece = Box("Piece" + i, new Vector2(500, 20 * i), parts);
                piece.gameObject.AddComponent<Image>();
                var part = piece.gameObject.AddComponent<PuzzlePartController>();
                Set(part, "needPosition", new Vector2(100 + 20 * i, 100));
                pieces.Add(part);
            }
            for (int i = 0; i < 18; i++)
            {
                // Slot i is at (20i, 300) and its letter at (20i, 400). Slot i needs (Sym)i, and
                // its Letter child is the Text the facts read.
                var slot = Box("Slot" + i, new Vector2(20 * i, 300));
                slot.gameObject.AddComponent<Image>();
                Ui("Letter", slot).AddComponent<Text>();
                slots.Add(slot.gameObject.AddComponent<SymbolPlaceController>());
                Set(slots[i], "needSymbol", (Sym)i);
                var letter = Box("Symbol" + i, new Vector2(20 * i, 400));
                letter.gameObject.AddComponent<Text>();
                letters[(Sym)i] = letter.gameObject.AddComponent<SymbolController>();
                Set(letters[(Sym)i], "symbol", (Sym)i);
            }
        }

        /// <summary>
        /// A pointer event at p for the scene's EventSystem.
        /// </summary>
        static PointerEventData At(Vector2 p) { return new PointerEventData(Object.FindObjectOfType<EventSystem>()) { position = p }; }

        // What the EventSystem does on a mouse drag from a letter to a slot.
        void DropLetter(Sym symbol, int slot)
        {
            // Same order as a real drag: begin, then drop on the slot, then end on the letter.
            letters[symbol].OnBeginDrag(At(Vector2.zero));
            Run(0.1f);
            slots[slot].OnDrop(At(Vector2.zero));
            letters[symbol].OnEndDrag(At(Vector2.zero));
        }

        // A mouse drag of a piece: button down on it, moved to a place; D turns it while the button is held.
        void Begin(PuzzlePartController part, Vector2 to)
        {
            // The mouse is held and placed on the target before the drag starts. The 2 s run lets
            // the piece follow.
            Input.mousePosition = to;
            Input.Press(KeyCode.Mouse0);
            part.OnBeginDrag(At(to));
            part.OnDrag(At(to));
            Run(2f);
        }

        /// <summary>
        /// Within 0.01° of 0 or 360 counts as unturned. A z of 359.995, for example, is unturned.
        /// </summary>
        static bool Unturned(PuzzlePartController part) { float z = part.transform.localRotation.eulerAngles.z; return z < 0.01f || z > 359.99f; }

        static void TurnUntil(PuzzlePartController part, bool unturned)
        {
            // D is held for at most 200 steps (4 s). If the wanted state is never reached, nothing
            // fails here and the later asserts catch it.
            Input.Press(KeyCode.D);
            for (int i = 0; i < 200 && Unturned(part) != unturned; i++) Engine.Step(0.02f);
            Input.Release(KeyCode.D);
        }

        static void End(PuzzlePartController part)
        {
            // The button is released after the drag ends, then a second passes for the piece to
            // settle.
            part.OnEndDrag(At(Vector2.zero));
            Input.Release(KeyCode.Mouse0);
            Run(1f);
        }

        [Fact]
        public void Level6_PapersOpenThePuzzleAndTheMorseLeadsToLevel7()
        {
            var camera = Camera.main.gameObject;
            camera.AddComponent<Animator>();
            var level = camera.AddComponent<ManagerLvl6Scene1>();
            BuildPuzzle();
            var cursor = Ui("Cursor");
            var cursorImage = cursor.AddComponent<Image>();
            var cursorMovement = cursor.AddComponent<CursorMovement>();
            var player = Character("Player", "Player");
            var adam = Character("Adam", "Untagged");
            var joe = Character("Joe", "Untagged");
            joe.gameObject.AddComponent<SoliderGoPoint>();
            var goPoint = joe.GetComponent<SoliderGoPoint>();
            Set(goPoint, "sceneManager", level);
            Set(goPoint, "positionsDatas", new[] { new SoliderGoPoint.PositionToAchieveByAiMovement { positionX = 5, eventNumOnPositionAchieved = 1, gestureEvents = new GesturesController.GestureEvent[0] } });
            var collider = new GameObject("Collider");
            collider.SetActive(false);
            var afterBoom = new GameObject("AfterBoom");
            afterBoom.SetActive(false);
            var boomSound = new GameObject("BoomSound");
            boomSound.SetActive(false);
            var beforeBoom = new GameObject("BeforeBoom");
            Set(level, "lvlNumber", 6);
            Set(level, "joeGameObject", joe.gameObject);
            Set(level, "objectsToDestroyAfterBoom", beforeBoom);
            Set(level, "objectsToActivateAfterBoom", new[] { afterBoom });
            Set(level, "adamAutoMovement", adam);
            Set(level, "playerMovement", player);
            Set(level, "puzzleController", puzzle);
            Set(level, "colliders", new[] { collider });
            Set(level, "boomSoundObject", boomSound);
            Set(level, "evidence", AudioClip.Create("evidence", 1));
            Set(level, "cursorMovement", cursorMovement);
            Run(1f);
            // The cursor starts invisible.
            Assert.Equal(0f, cursorImage.canvasRenderer.GetAlpha());
            // Joe's SoliderGoPoint starts him walking toward x 5.
            Assert.Empty(Engine.Exceptions); Assert.True(joe.IsMoving());

            // Moving him past x 5 gives event 1, which turns the colliders on.
            joe.transform.position = new Vector3(6, 0, 0); // the walk's root motion
            Run(0.5f);
            Assert.True(collider.activeSelf);
            // Five papers: each raises event 2 with 8 s between. After them the puzzle is shown
            // and the cursor is visible.
            for (int paper = 1; paper <= 5; paper++) { level.EventAdd(2); Run(8f); }
            Assert.True(puzzle.IsShown());
            Assert.Equal(1f, cursorImage.canvasRenderer.GetAlpha());

            // Every letter to its own slot completes the Morse and earns "morse".
            for (int i = 0; i < 18; i++) DropLetter((Sym)i, i);
            Assert.Contains("morse", Achievements());
            Run(12f);
            Assert.False(puzzle.IsShown());
            // 12 s later the puzzle is hidden and the explosion has swapped the before and after
            // objects and set the camera's Boom trigger.
            Assert.True(afterBoom.activeSelf);
            Assert.False(beforeBoom.activeSelf);
            Assert.True(camera.GetComponent<Animator>().IsTriggerSet("Boom"));
            level.EventAdd(17);
            level.EventAdd(18);
            // Events 17, 18 and 4, then 40 s, lead to the Comics6 scene.
            level.EventAdd(4);
            Run(40f);
            Assert.Equal("Comics6", SceneName);
            Assert.Empty(Engine.Exceptions);
        }

        static AutoMovement Character(string name, string tag)
        {
            var go = new GameObject(name) { tag = tag };
            // Inactive while its components are added. It faces along +90° about Y and has a gun
            // with a default WeaponInfo.
            go.SetActive(false);
            go.AddComponent<Animator>();
            Set(go.AddComponent<EquipmentProvider>(), "gun", new EquipmentProvider.WeaponInfo());
            go.AddComponent<MovementController>();
            go.transform.rotation = Quaternion.Euler(0, 90, 0);
            var movement = go.AddComponent<AutoMovement>();
            go.SetActive(true);
            return movement;
        }

        ProbeLevel Probe()
        {
            var level = Camera.main.gameObject.AddComponent<ProbeLevel>();
            BuildPuzzle();
            Run(0.1f);
            // Opens the puzzle after a 0.1 s start.
            puzzle.ShowHidePuzzle();
            return level;
        }

        [Fact]
        public void MapAndMorse_PiecesAndLettersByMouseAndCursorCompleteTheBook()
        {
            var level = Probe();
            // A gamepad button shows the gamepad hint, and E brings back the PC hint.
            Tap(KeyCode.Joystick1Button2);
            Assert.Equal("Puzzle/hintGamepad", hint.text);
            Tap(KeyCode.E);
            Assert.Equal("Puzzle/hintPc", hint.text);
            // At least one piece starts turned, so turning is needed.
            Assert.Contains(pieces, p => !Unturned(p));

            // Every piece dropped upright on its spot is placed. Placing all of them raises 13,
            // and 9 s later the book is on paper 1 with event 14.
            foreach (var part in pieces) { Begin(part, NeedOf(part)); TurnUntil(part, true); End(part); }
            Assert.All(pieces, p => Assert.True(p.GetOnPosition()));
            Assert.Contains(13, level.events);
            Run(9f);
            Assert.Equal(1, book.currentPaper);
            Assert.Contains(14, level.events);

            // Letters by the keyboard cursor: the cursor is put on a letter, use held drags it to its slot.
            var cursor = Box("Cursor", Vector2.zero);
            cursor.gameObject.AddComponent<Image>();
            var cursorMovement = cursor.gameObject.AddComponent<CursorMovement>();
            Run(0.1f);
            void CursorDrag(int i)
            {
                // Moving the cursor onto a letter, holding E and moving to the slot drags the
                // letter there.
                Input.mousePosition = letters[(Sym)i].transform.position;
                Run(0.1f);
                Input.Press(KeyCode.E);
                Run(0.1f);
                Input.mousePosition = slots[i].transform.position;
                Run(0.1f);
                Input.Release(KeyCode.E);
                Run(0.1f);
            }
            // Hidden, as its Start leaves it, the cursor drags nothing; the level shows it with the puzzle.
            CursorDrag(0);
            Assert.True(string.IsNullOrEmpty(slots[0].GetComponentInChildren<Text>().text));
            cursorMovement.Show();
            // All 18 by cursor give event 16. 11 s later the puzzle is closed, the book is back to
            // paper 0 and the last event is 3.
            for (int i = 0; i < 18; i++) CursorDrag(i);
            Assert.Equal("R", slots[17].GetComponentInChildren<Text>().text);
            Assert.Contains("morse", Achievements());
            Assert.Contains(16, level.events);
            Run(11f);
            Assert.False(puzzle.IsShown());
            Assert.Equal(0, book.currentPaper);
            Assert.Equal(3, level.events.Last());
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// Takes the index from the name after "Piece": "Piece12" gives 12 and so (340, 100). It
        /// must match needPosition in BuildPuzzle.
        /// </summary>
        static Vector2 NeedOf(PuzzlePartController part) { return new Vector2(100 + 20 * int.Parse(part.name.Substring(5)), 100); }

        [Fact]
        public void PuzzlePiece_SnapsOnlyUnturnedAndWithin20OfItsSpot()
        {
            Probe();
            var part = pieces[0];
            // 25 away from the spot is too far. The piece returns to its start at (500, 0).
            Begin(part, NeedOf(part) + new Vector2(25, 0));
            TurnUntil(part, true);
            End(part);
            Assert.False(part.GetOnPosition());
            Assert.Equal(new Vector2(500, 0), ((RectTransform)part.transform).anchoredPosition);

            Begin(part, NeedOf(part) - new Vector2(15, 0));
            TurnUntil(part, true);
            // 15 away but turned again before release: not placed.
            TurnUntil(part, false);
            End(part);
            Assert.False(part.GetOnPosition());

            // 15 away and upright: it snaps exactly onto its spot.
            Begin(part, NeedOf(part) + new Vector2(15, 0));
            TurnUntil(part, true);
            End(part);
            Assert.True(part.GetOnPosition());
            Assert.Equal(NeedOf(part), ((RectTransform)part.transform).anchoredPosition);
        }

        [Fact]
        public void MorseSlot_AWrongLetterTakesBackItsCount()
        {
            var level = Probe();
            for (int i = 0; i < 17; i++) DropLetter((Sym)i, i);
            // A wrong letter replaces what slot 0 showed.
            DropLetter(Sym.R, 0);
            Assert.Equal("R", slots[0].GetComponentInChildren<Text>().text);
            DropLetter((Sym)17, 17);
            // With slot 0 wrong, filling slot 17 doesn't complete the Morse.
            Assert.DoesNotContain(16, level.events);
            DropLetter(Sym.A, 0);
            // Dropping Sym.A back into slot 0 completes it and raises 16.
            Assert.Contains(16, level.events);
        }
    }
}
