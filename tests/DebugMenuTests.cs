/*
 * Drives the debug overlay end to end. Press fakes a touch in the screen corner frame by frame.
 * Click and Page press immediate-mode GUI buttons by their text and let the game settle. Each test
 * then reads GUILayout.Controls, which holds the drawn controls as "kind: text" strings. A long
 * press that opens the menu must come before any Click or Page, because the buttons exist only
 * while the menu is drawn.
 */
#define DEVELOPMENT_BUILD
using UnityEngine;
using Xunit;

public class DebugMenuTests
{
    /// <summary>
    /// Looked up on each read, so after a reboot it finds the menu object of the new scene.
    /// </summary>
    private static DebugMenu Menu
    {
        get { return Object.FindObjectOfType<DebugMenu>(); }
    }

    /// <summary>
    /// One finger down at (x, y), moved by dx after two frames, held for the given frames, lifted.
    /// </summary>
    private static void Press(float x, float y, int frames, float dx = 0f)
    {
        // Callers pass at least two frames, because the finger is held for frames minus two more
        // after the move. The move happens while the finger is still down, so dx tests drift
        // during the hold.
        Input.SetTouches(new Vector2(x, y));
        Player.Frames(2);
        Input.SetTouches(new Vector2(x + dx, y));
        Player.Frames(frames - 2);
        Input.SetTouches();
        Player.Frame();
    }

    private static void Click(string text)
    {
        GUILayout.Click(text);
        TestGame.Settle();
    }

    private static void Page(string button, int times)
    {
        for (int i = 0; i < times; i++)
        {
            Click(button);
        }
    }

    [Fact]
    public void LongPressOpensTheMenuAndTheAdminToolGainsMedalsForThePlayer()
    {
        TestGame.Boot();
        // Forty frames at (20, 600) is long enough to open the menu, and the first page drawn
        // holds the general information.
        Press(20, 600, 40);
        Assert.True(Menu.IsDisplayed);
        Assert.Contains("label: Current scene : MainScene", GUILayout.Controls);

        // The admin flag is set on the server record only after boot and after paging to the admin
        // tools, and the gain below is still expected to succeed.
        Page("NEXT", 6);
        string uuid = MonoSingleton<UserDataModel>.GetInstance.userAccount.auth_uuid;
        TestGame.Server.FindUser(uuid).IsAdmin = true;
        Click("GAIN 100 CHARGE MEDALS");
        // The gain shows up both in the client's item cache and in the server record, and result
        // code 0 is drawn as the last result.
        Assert.Equal(100, MonoSingleton<UserDataModel>.GetInstance.userItems.GetChargeCurrency());
        Assert.Equal(100, TestGame.Server.FindUser(uuid).Items[GameItem.Item_Charge_Currency]);
        Assert.Contains("debug menu:", TestGame.Screen);
        Assert.Contains("label: Last result : debug/item_gain : 0", GUILayout.Controls);

        // A second long press while the menu is open closes it again.
        Press(20, 600, 20);
        Assert.False(Menu.IsDisplayed);
        Assert.DoesNotContain("debug menu:", TestGame.Screen);
    }

    /// <summary>
    /// Each row changes one thing from the opening press: 12 frames does not open, a 20-pixel drift
    /// still opens, a 30-pixel drift does not, and x 330 or y 530 fall outside the corner.
    /// </summary>
    [Theory]
    [InlineData(20, 600, 12, 0, false)]
    [InlineData(20, 600, 20, 20, true)]
    [InlineData(20, 600, 20, 30, false)]
    [InlineData(330, 600, 20, 0, false)]
    [InlineData(20, 530, 20, 0, false)]
    public void ALongPressOpensOnlyOverHalfASecondUnder25PixelsInsideTheCorner(float x, float y, int frames, float dx, bool opens)
    {
        TestGame.Boot();
        Press(x, y, frames, dx);
        Assert.Equal(opens, Menu.IsDisplayed);
    }

    [Fact]
    public void AMenuReadThroughInstanceBeforeItsAwakeIsKept()
    {
        // The holder starts inactive so both components are added before any Awake runs.
        // Activating it runs InstanceReader's Awake, which reads Instance, and the test checks
        // that this read leaves the added component alive as the one instance.
        Player.Reset();
        GameObject holder = new GameObject("DebugMenu");
        holder.SetActive(false);
        holder.AddComponent<InstanceReader>();
        DebugMenu menu = holder.AddComponent<DebugMenu>();
        holder.SetActive(true);
        Player.Frames(2);
        Assert.True(menu != null);
        Assert.Same(menu, DebugMenu.Instance);
    }

    /// <summary>
    /// A script whose Awake reads DebugMenu.Instance before the menu's own Awake has run.
    /// </summary>
    private class InstanceReader : MonoBehaviour
    {
        private void Awake()
        {
            Assert.NotNull(DebugMenu.Instance);
        }
    }

    [Fact]
    public void PagingWrapsAtBothEnds()
    {
        TestGame.Boot();
        Press(20, 600, 20);
        // From the first page, PREV wraps to the admin tools page and NEXT wraps back to the
        // first.
        Click("PREV");
        Assert.Contains("label: Admin tools", GUILayout.Controls);
        Click("NEXT");
        Assert.Contains("label: General Infos", GUILayout.Controls);
    }

    [Fact]
    public void RegisteredValuesAreShownChangedAndDroppedWithTheirOwner()
    {
        TestGame.Boot();
        // Both owners are inactive objects, so their own scripts do not run while they are
        // watched.
        GameObject stampObject = new GameObject("Stamp");
        stampObject.SetActive(false);
        Stamp stamp = stampObject.AddComponent<SpriteStamp>();
        GameObject managerObject = new GameObject("MultiModelManager");
        managerObject.SetActive(false);
        MultiModelManager manager = managerObject.AddComponent<MultiModelManager>();
        // The third argument is the amount a "+" click adds, as the MaxModelCount check shows when
        // it goes from 3 to 4 after one click.
        DebugValuesWatcher.AddDebugValue<Stamp, float>(stamp, x => x.ScaleSpeed, 0.5f);
        DebugValuesWatcher.AddDebugValue<Stamp, bool>(stamp, x => x.Snap, 1);
        DebugValuesWatcher.AddDebugValue<MultiModelManager, int>(manager, x => x.MaxModelCount, 1);

        Press(20, 600, 20);
        Page("NEXT", 3);
        // The MaxModelCount label and its value sit fourth and third from the end of the drawn
        // controls, with two more controls after them.
        Assert.Equal(new[] { "label: MaxModelCount : ", "label: 3" }, GUILayout.Controls.GetRange(GUILayout.Controls.Count - 4, 2));
        // A single "+" click is expected to change both numeric values, and clicking the toggle
        // drawn as "False" sets Snap.
        Click("+");
        Click("False");
        Assert.Equal(1.5f, stamp.ScaleSpeed);
        Assert.True(stamp.Snap);
        Assert.Equal(4, manager.MaxModelCount);
        Assert.Contains("toggle: True [x]", GUILayout.Controls);

        // Destroying one owner removes its entries on the next draw, while the other owner's entry
        // stays.
        Object.Destroy(stampObject);
        TestGame.Settle();
        Assert.DoesNotContain("label: ScaleSpeed : ", GUILayout.Controls);
        Assert.Contains("label: MaxModelCount : ", GUILayout.Controls);
    }

    [Fact]
    public void TheConsoleKeepsTheLatest20LinesNewestFirst()
    {
        TestGame.Boot();
        // Errors, warnings and plain logs rotate, so all three levels must reach the console.
        for (int i = 1; i <= 25; i++)
        {
            if (i % 3 == 0)
            {
                global::Debug.LogError("line " + i);
            }
            else if (i % 3 == 1)
            {
                global::Debug.LogWarning("line " + i);
            }
            else
            {
                global::Debug.Log("line " + i);
            }
        }
        Press(20, 600, 20);
        Page("NEXT", 4);
        int title = GUILayout.Controls.IndexOf("label: Console");
        Assert.Equal(21, GUILayout.Controls.Count - title);
        Assert.Equal("label: line 25", GUILayout.Controls[title + 1]);
        Assert.Equal("label: line 6", GUILayout.Controls[title + 20]);
    }
}
