/*
 * Drives the game's host through xUnit tests covering photo picking, cropping and the studio
 * editor. Each test boots or loads a scene and taps named objects. It feeds simulated fingers
 * through Input.SetTouches and runs them with Player.Frames, then asserts on scene objects,
 * singletons and the text of TestGame.Screen. Environment variables steer the photo picker and the
 * gallery path, and each is cleared again after use. Tests that change the shared UserData package
 * lists copy them first and restore them in a finally block, so later tests see the same packages.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Models;
using UnityEngine;
using Xunit;

/// <summary>
/// Picking a photo, cropping it, and the studio (libraries, stamps, the picture,
/// the content lock), through the host's crop and studio scenes.
/// </summary>
public class StudioTests
{
    [Fact]
    public void PickingCancelledOrFailedStaysWithTheErrorDialogAPickedPhotoOpensTheCropScene()
    {
        TestGame.Boot();
        TestGame.Tap("BtnEdit");
        Assert.Equal(Constants.Scene_Main, Application.loadedLevelName);

        // A directory is created at the path where the picked photo gets copied, so that copy
        // fails and the error dialog appears while the main scene stays loaded.
        string blocker = CameraUtils.GetPicturePath("TMP_PIC.jpg");
        Directory.CreateDirectory(blocker);
        Pick(Photo(64, 48));
        Assert.Equal(Constants.Scene_Main, Application.loadedLevelName);
        Assert.Contains("The picked picture could not be taken.", TestGame.Screen);
        TestGame.Tap("BtnOK");
        // Once the blocking directory is removed, the same temporary path can be written, which is
        // why PathToEditPic is expected to equal it below.
        Directory.Delete(blocker);

        Pick(Photo(64, 48));
        Assert.Equal(Constants.Scene_Crop, Application.loadedLevelName);
        Assert.Equal(blocker, SimpleSingleton<PictureData>.GetInstance.PathToEditPic);
        UITexture photo = UnityEngine.Object.FindObjectOfType<CropSceneController>().PhotoTexture;
        Assert.Equal(64, photo.mainTexture.width);
        // The 64x48 photo is 4:3, so inside a 1280x720 area the height is the limit: 720 high and
        // 720*4/3 = 960 wide.
        Assert.Equal(new[] { 960, 720 }, new[] { photo.width, photo.height });
    }

    [Fact]
    public void CropBackReturnsAHandleDragSetsTheRectWhichTheStudioShows()
    {
        TestGame.Boot();
        Pick(Photo(64, 48));
        // Back from the crop scene returns to the main scene, so the second Pick starts again from
        // there.
        TestGame.Tap("BtnBack");
        Assert.Equal(Constants.Scene_Main, Application.loadedLevelName);

        Pick(Photo(64, 48));
        // Press near the top-left, move by (+320, -180) and lift; this is expected to leave the
        // crop at x 0.25, y 0 (the bottom), width and height 0.75.
        Touch(new Vector2(20, 700));
        Touch(new Vector2(340, 520));
        Touch();
        TestGame.Tap("BtnNext");
        Assert.Equal(Constants.Scene_Studio, Application.loadedLevelName);
        UITexture picture = UnityEngine.Object.FindObjectOfType<StudioSceneController>().TextureObj;
        AssertRect(0.25f, 0f, 0.75f, 0.75f, picture.uvRect);
        // The cropped region keeps 4:3, so it fits as 960x720, and the virtual crop scales that by
        // the 0.75 width and height to 720x540.
        Assert.Equal(new[] { 720, 540 }, new[] { picture.width, picture.height });
        Assert.Contains("Picture [texture 64x48] [cropped to 0.25,0.00 0.75x0.75, shown 720x540]", TestGame.Screen);
    }

    [Theory]
    [InlineData("Center", 320, 180, 0.25f, 0.25f, 0.5f, 0.5f)]
    [InlineData("Center", 2000, 2000, 0.5f, 0.5f, 0.5f, 0.5f)]
    [InlineData("BottomLeft", 1000, 1000, 0.4f, 0.4f, 0.1f, 0.1f)]
    [InlineData("TopLeft", -100, 180, 0f, 0f, 0.5f, 0.75f)]
    public void CropHandlesMoveTheirEdgesWithinThePhotoAndTheSmallestSize(string handle, int dx, int dy, float x, float y, float w, float h)
    {
        TestGame.Load(Constants.Scene_Crop);
        CropperController cropper = UnityEngine.Object.FindObjectOfType<CropperController>();
        // Every row starts by dragging the top-right handle by (-640, -360), which turns the full
        // photo into its bottom-left quarter (0, 0, 0.5, 0.5). For example, Center (+320, +180)
        // moves that rect by 0.25 each way. Center (2000, 2000) stops at 0.5, 0.5, where the rect
        // meets the photo's edge. BottomLeft (1000, 1000) stops at a 0.1 size. TopLeft (-100, 180)
        // clamps the left edge at 0 and raises the top to 0.75.
        Drag(cropper, "TopRight", -640, -360);
        AssertRect(0f, 0f, 0.5f, 0.5f, cropper.GetUVRect);
        Drag(cropper, handle, dx, dy);
        AssertRect(x, y, w, h, cropper.GetUVRect);
    }

    [Theory]
    [InlineData(64, 48, 960, 720)]
    [InlineData(200, 100, 1280, 640)]
    [InlineData(1280, 720, 1280, 720)]
    public void ResizeTextureKeepsTheAspectInsideTheWidgetAndVirtualCropScalesIt(int texWidth, int texHeight, int width, int height)
    {
        UITexture widget = new GameObject("Widget").AddComponent<UITexture>();
        widget.SetDimensions(1280, 720);
        // Examples from the rows: 200x100 is 2:1, so the 1280 width is the limit and the height
        // becomes 640. A 1280x720 texture already matches and keeps its size.
        CameraUtils.ResizeTexture(new Texture2D(texWidth, texHeight), widget);
        Assert.Equal(new[] { width, height }, new[] { widget.width, widget.height });
        // DoVirtualCrop scales the widget by the rect's width and height (half and a quarter here)
        // and copies the rect into uvRect.
        CameraUtils.DoVirtualCrop(widget, new Rect(0.5f, 0.25f, 0.5f, 0.25f));
        Assert.Equal(new[] { width / 2, height / 4 }, new[] { widget.width, widget.height });
        AssertRect(0.5f, 0.25f, 0.5f, 0.25f, widget.uvRect);
    }

    [Fact]
    public void LibrariesOpenOneAtATimeAndPlaceStampsFramesTextPenAndCharacters()
    {
        Studio();
        LibraryController libs = LibraryController.GetInstance;
        StudioStampManager stamps = StudioStampManager.GetInstance;
        TestGame.Tap("BtnStamp");
        Assert.Equal(LibraryController.Libraries.Stamps, libs.CurrentLibrary);
        Assert.Equal(2, Active("StampCategory"));
        Assert.Equal(3, Active("StampTemplate"));
        // A second tap on an open library's button closes it, and placing a stamp also closes the
        // library.
        TestGame.Tap("BtnStamp");
        Assert.Equal(LibraryController.Libraries.None, libs.CurrentLibrary);
        TestGame.Tap("BtnStamp");
        TestGame.Tap("StampTemplate#3");
        SpriteStamp sprite = (SpriteStamp)stamps.Stamps.Last();
        // The third stamp's texture is 96 pixels wide but is expected to be shown 240 wide.
        Assert.Equal(new[] { 96, 240 }, new[] { sprite.StampTexture.mainTexture.width, sprite.StampTexture.width });
        Assert.Equal(LibraryController.Libraries.None, libs.CurrentLibrary);

        TestGame.Tap("BtnFrame");
        StudioFrameLibrary frames = (StudioFrameLibrary)libs.FrameLibraryHolder;
        TestGame.Tap("FrameTemplate#3");
        Assert.Equal(256, frames.FrameTexture.mainTexture.width);
        TestGame.Tap("FrameTemplate#1");
        // The first frame template removes the frame. Both frame choices count as FrameChange
        // entries after the stamp's Add.
        Assert.Null(frames.FrameTexture.mainTexture);
        Assert.Equal("Add,FrameChange,FrameChange", History());

        TestGame.Tap("BtnText");
        // Opening the text library is expected to close the frame library, whose close zone goes
        // inactive.
        Assert.False(libs.FrameLibraryHolder.CloseZone.activeSelf);
        StudioTextLibrary text = (StudioTextLibrary)libs.TextLibraryHolder;
        Program.Find("TextInput").GetComponent<UILabel>().text = "Hello";
        TestGame.Tap("ColorTemplate#2");
        TestGame.Tap("BtnFont");
        TestGame.Tap("FontTemplate#3");
        Assert.Equal(Color.red, text.PreviewLabel.color);
        Assert.Equal("Brush", text.PreviewLabel.trueTypeFont.name);
        TestGame.Tap("BtnAddText");
        TextStamp label = (TextStamp)stamps.Stamps.Last();
        Assert.Equal(new object[] { "Hello", "Brush", Color.red }, new object[] { label.Label.text, label.Label.trueTypeFont.name, label.Label.color });

        TestGame.Tap("BtnPen");
        // The first pen template is expected to show the eraser icon instead of a colour.
        Assert.Equal("eraser_icon", Program.Find("PenTemplate").GetComponent<PenColorTemplate>().AroundColorSprite.spriteName);
        Assert.Equal(4, Active("PenTemplate"));
        TestGame.Tap("PenTemplate#2");
        Assert.True(PenController.GetInstance.IsPenActive);
        Vector3 before = label.TargetTransform.localPosition;
        // While the pen is active, a one-finger drag over the text stamp draws one pen texture and
        // leaves the stamp where it was.
        Touch(new Vector2(640, 360));
        Touch(new Vector2(800, 500));
        Touch();
        Assert.Single(PenController.GetInstance.PenTextures);
        Assert.Equal(before, label.TargetTransform.localPosition);

        TestGame.Tap("BtnChara");
        // Opening the character library is expected to turn the pen off.
        Assert.False(PenController.GetInstance.IsPenActive);
        Assert.Equal(1, Active("CharaTemplate"));
        TestGame.Tap("CharaTemplate");
        Assert.Equal(101, ((SpriteStamp)stamps.Stamps.Last()).StampTexture.mainTexture.width);
    }

    [Fact]
    public void TheSeventhStampCategoryIsTheWideTextStampLayout()
    {
        Studio();
        string[] lists = UserData.SpriteStampPackages.ToArray();
        // Two categories exist before this, so five more entries give the seven counted below; the
        // list is put back in the finally block.
        UserData.SpriteStampPackages.AddRange(Enumerable.Repeat("StampPack01", 5));
        try
        {
            TestGame.Tap("BtnStamp");
            Assert.Equal(7, Active("StampCategory"));
            TestGame.Tap("StampCategory#7");
            StudioStampLibrary library = (StudioStampLibrary)LibraryController.GetInstance.StampLibraryHolder;
            // The seventh category uses a four-per-line grid with 260-pixel cells, and a stamp
            // placed from it is shown 480 wide.
            Assert.Equal(new[] { 4, 260 }, new[] { library.StampLibraryGrid.maxPerLine, (int)library.StampLibraryGrid.cellWidth });
            Assert.Equal(260, Program.Find("StampTemplate").GetComponent<SpriteStampTemplate>().TargetFrame.width);
            TestGame.Tap("StampTemplate");
            Assert.Equal(480, ((SpriteStamp)StudioStampManager.GetInstance.Stamps.Last()).StampTexture.width);
        }
        finally
        {
            UserData.SpriteStampPackages.Clear();
            UserData.SpriteStampPackages.AddRange(lists);
        }
    }

    [Fact]
    public void APressTakesTheFrontStampWhichGesturesMoveScaleAndTurnAndTheTrashDeletes()
    {
        Studio();
        StudioStampManager stamps = StudioStampManager.GetInstance;
        Stamp back = Place(1);
        Stamp front = Place(2);
        // A stamp placed later gets a smaller z, which puts it in front, so a press at the centre
        // picks it.
        Assert.True(front.transform.localPosition.z < back.transform.localPosition.z);

        Touch(new Vector2(640, 360));
        Assert.Same(front, stamps.CurrentStampTarget);
        Touch(new Vector2(740, 410));
        Touch();
        // The drag moved the fingers by (+100, +50) screen pixels and the stamp moves by the same
        // amount in local units.
        Assert.Equal(new Vector2(100, 50), Round(front.TargetTransform.localPosition));

        Touch(new Vector2(540, 260), new Vector2(640, 260));
        Assert.Same(back, stamps.CurrentStampTarget);
        // Going from fingers 100 pixels apart to 200 apart doubles the distance, and the back
        // stamp's scale is expected to end at its MaxScale.
        Touch(new Vector2(490, 260), new Vector2(690, 260));
        Touch();
        Assert.Equal(back.MaxScale, back.TargetTransform.localScale.x, 3);

        Touch(new Vector2(540, 260), new Vector2(640, 260));
        // The second finger goes from (+100, 0) to (+70.71, +70.71) relative to the first. The
        // length stays 100, so this is a pure 45-degree turn with no scaling.
        Touch(new Vector2(540, 260), new Vector2(540 + 70.71f, 260 + 70.71f));
        Touch();
        Assert.Equal(45f, Vector3.Angle(back.TargetTransform.up, Vector3.up), 1);

        // (740, 410) is where the front stamp was moved earlier. Dropping it at (1200, 80) and
        // waiting 15 frames deletes it and clears the current target.
        Touch(new Vector2(740, 410));
        Touch(new Vector2(1200, 80));
        Touch();
        Player.Frames(15);
        Assert.False(front.gameObject.activeSelf);
        Assert.Null(stamps.CurrentStampTarget);
        // The move, the pinch and the twist each add one TransformChange, and the delete adds one
        // Remove.
        Assert.Equal("Add,Add,TransformChange,TransformChange,TransformChange,Remove", History());
    }

    [Theory]
    [InlineData(25, 15, 0, 0, 0, 0)]
    [InlineData(430, 0, 0, 440, 0, 0)]
    [InlineData(0, -320, 0, 0, -330, 0)]
    [InlineData(100, 50, 0, 100, 50, 0)]
    [InlineData(0, 0, 88, 0, 0, 90)]
    [InlineData(0, 0, 45, 0, 0, 45)]
    public void StampsSnapToTheCentreTheEdgesAndRightAngles(int dx, int dy, float twist, int x, int y, float angle)
    {
        TestGame.Load(Constants.Scene_Studio);
        TestGame.Tap("BtnText");
        TestGame.Tap("BtnAddText");
        Stamp stamp = StudioStampManager.GetInstance.Stamps.Last();
        // Each row first twists the new text stamp by the given degrees, keeping the fingers 100
        // apart so the scale stays the same, and then drags it by (dx, dy). For example, (25, 15)
        // is pulled back to the centre and (430, 0) snaps to 440. (0, -320) snaps to -330, while
        // (100, 50) stays put. A twist of 88 snaps to 90, while 45 stays 45.
        double turn = twist * Math.PI / 180.0;
        Touch(new Vector2(640, 360), new Vector2(740, 360));
        Touch(new Vector2(640, 360), new Vector2(640 + (float)(100 * Math.Cos(turn)), 360 + (float)(100 * Math.Sin(turn))));
        Touch();
        Touch(new Vector2(640, 360));
        Touch(new Vector2(640 + dx, 360 + dy));
        Touch();
        Assert.Equal(new Vector2(x, y), Round(stamp.TargetTransform.localPosition));
        Assert.Equal(angle, Vector3.Angle(stamp.TargetTransform.up, Vector3.up), 1);
    }

    [Fact]
    public void SmallTwistAndPinchStepsAddUpAndLeaveTheSnappedAngleAndScale()
    {
        TestGame.Load(Constants.Scene_Studio);
        TestGame.Tap("BtnText");
        TestGame.Tap("BtnAddText");
        Stamp stamp = StudioStampManager.GetInstance.Stamps.Last();
        Touch(new Vector2(640, 360), new Vector2(740, 360));
        // Each position is measured from the starting line of the two fingers, so the turns of 6,
        // then 2, then 4 degrees end at a net 4 degrees. Unlike 88, this 4 is not snapped.
        foreach (double degrees in new[] { 6.0, 2.0, 4.0 })
        {
            double turn = degrees * Math.PI / 180.0;
            Touch(new Vector2(640, 360), new Vector2(640 + (float)(100 * Math.Cos(turn)), 360 + (float)(100 * Math.Sin(turn))));
        }
        Touch();
        Assert.Equal(4f, Vector3.Angle(stamp.TargetTransform.up, Vector3.up), 1);

        Touch(new Vector2(590, 360), new Vector2(690, 360));
        // The finger gap goes 100, 106, 102, 104, so only the last ratio matters and the scale
        // ends at 1.04.
        Touch(new Vector2(590, 360), new Vector2(696, 360));
        Touch(new Vector2(590, 360), new Vector2(692, 360));
        Touch(new Vector2(590, 360), new Vector2(694, 360));
        Touch();
        Assert.Equal(1.04f, stamp.TargetTransform.localScale.x, 3);
    }

    [Fact]
    public void ThePictureMergesResetsSavesGoesBackAndHidesItsUI()
    {
        string gallery = Directory.CreateTempSubdirectory("gallery").FullName;
        Studio();
        StudioSceneController scene = UnityEngine.Object.FindObjectOfType<StudioSceneController>();
        StudioStampManager stamps = StudioStampManager.GetInstance;
        TestGame.Tap("BtnStamp");
        // Calls the template handler directly 29 times, on top of the frame chosen below.
        for (int i = 0; i < 29; i++)
        {
            ((StudioStampLibrary)LibraryController.GetInstance.StampLibraryHolder).OnClick_StampTemplate(0);
        }
        TestGame.Tap("BtnFrame");
        TestGame.Tap("FrameTemplate#2");
        TestGame.Tap("CloseZone");
        // Waits 600 frames with the libraries closed; the prompt about items being cut off is
        // expected by then.
        Player.Frames(20 * 30);
        Assert.Contains("Items outside the picture will be cut off.", TestGame.Screen);
        TestGame.Tap("BtnYes");
        // Accepting the merge bakes everything into the picture. Only the picture stamp remains,
        // the frame and history are cleared, and the picture becomes 1280x720.
        Assert.Equal(new Stamp[] { stamps.PictureStamp }, stamps.Stamps);
        Assert.Null(((StudioFrameLibrary)LibraryController.GetInstance.FrameLibraryHolder).FrameTexture.mainTexture);
        Assert.Equal("", History());
        Assert.Equal(new[] { 1280, 720, 1280, 720 }, new[] { scene.TextureObj.mainTexture.width, scene.TextureObj.mainTexture.height, scene.TextureObj.width, scene.TextureObj.height });

        Place(1);
        TestGame.Tap("BtnReset");
        TestGame.Tap("BtnYes");
        Assert.Single(stamps.Stamps);

        // The gallery path is read when Save is tapped. The saved jpg is expected in a subfolder
        // of it.
        Environment.SetEnvironmentVariable("GAME_GALLERY_PATH", gallery);
        TestGame.Tap("BtnSave");
        Assert.Contains("The picture was saved to the gallery.", TestGame.Screen);
        Assert.Single(Directory.GetFiles(Path.Combine(gallery, "Maruko"), "*.jpg"));
        TestGame.Tap("BtnOK");
        // Points the gallery path at the jpg just saved, a file rather than a directory, so the
        // second save is expected to fail. The variable is cleared before the assertion so later
        // tests are unaffected.
        Environment.SetEnvironmentVariable("GAME_GALLERY_PATH", Path.Combine(gallery, "Maruko", Path.GetFileName(Directory.GetFiles(Path.Combine(gallery, "Maruko"))[0])));
        TestGame.Tap("BtnSave");
        Environment.SetEnvironmentVariable("GAME_GALLERY_PATH", null);
        Assert.Contains("The picture could not be saved.", TestGame.Screen);
        TestGame.Tap("BtnOK");

        TestGame.Tap("BtnHideUI");
        Assert.False(scene.IsUIVisible);
        Assert.DoesNotContain("BtnSave", TestGame.Screen);
        TestGame.Tap("BtnShowUI");
        Assert.Contains("BtnSave", TestGame.Screen);
        TestGame.Tap("BtnManual");
        Assert.Contains("ManualText", TestGame.Screen);
        TestGame.Tap("BtnManualClose");
        Assert.DoesNotContain("ManualText", TestGame.Screen);

        TestGame.Tap("BtnBack");
        // Back asks for confirmation: No stays in the studio, and Yes returns to the crop scene.
        TestGame.Tap("BtnNo");
        Assert.Equal(Constants.Scene_Studio, Application.loadedLevelName);
        TestGame.Tap("BtnBack");
        TestGame.Tap("BtnYes");
        Assert.Equal(Constants.Scene_Crop, Application.loadedLevelName);
    }

    [Fact]
    public void ALockedStampPackOpensTheShopAndIsReadAgainAfterTheBuyLockedCharactersAreLeftOut()
    {
        string data = Directory.CreateTempSubdirectory("game").FullName;
        TestGame.Boot(data);
        // Gives the booted user 500 of the item that serves as the medal balance shown in the
        // shop.
        TestGame.Server.FindUser(PlayerPrefs.GetString("uuid", "")).Items["I9000001"] = 500;
        Studio(data);
        TestGame.Tap("BtnChara");
        // Only one character template is counted on this fresh data directory.
        Assert.Equal(1, Active("CharaTemplate"));

        TestGame.Tap("BtnStamp");
        LockScreenController lockScreen = LibraryController.GetInstance.StampLibraryHolder.LockScreen;
        Assert.False(lockScreen.gameObject.activeSelf);
        TestGame.Tap("StampCategory#2");
        Assert.Equal(LockScreenController.LockMode.LockByIAP, lockScreen.CurrentLockMode);
        Assert.Contains("BtnUnlock [button]: \"Unlock\"", TestGame.Screen);
        TestGame.Tap("BtnUnlock");
        Assert.Contains("MedalCountLabel: \"500\"", TestGame.Screen);
        Assert.Contains("PriceLabel: \"150\"", TestGame.Screen);
        TestGame.Tap("BtnShopBuy");
        Assert.Contains("Thank you for your purchase.", TestGame.Screen);
        TestGame.Tap("BtnOK");
        Assert.Equal(LockScreenController.LockMode.Open, lockScreen.CurrentLockMode);
        Assert.False(lockScreen.gameObject.activeSelf);
        // The purchase costs 150, so 500 - 150 = 350 is left on the server, and the lock screen
        // switches to Open and hides.
        Assert.Equal(350, TestGame.Server.FindUser(PlayerPrefs.GetString("uuid", "")).Items["I9000001"]);
    }

    [Fact]
    public void ARefreshOfALibraryWithNoPackagesLeavesItEmpty()
    {
        // All five package lists are emptied and copied first, so the finally block can put every
        // entry back.
        System.Collections.Generic.List<string>[] lists = { UserData.CharacterModelPackages, UserData.FramePackages, UserData.SpriteStampPackages, UserData.PenPackages, UserData.ModelPackages };
        string[][] kept = lists.Select(l => l.ToArray()).ToArray();
        Array.ForEach(lists, l => l.Clear());
        try
        {
            TestGame.Load(Constants.Scene_Studio);
            foreach (string library in new[] { "BtnChara", "BtnFrame", "BtnStamp", "BtnPen" })
            {
                TestGame.Tap(library);
                // DoRefresh is called right after each library opens, so the rebuild runs with
                // empty lists.
                LibraryController.GetInstance.DoRefresh();
            }
            Assert.Equal(0, Active("CharaTemplate") + Active("FrameTemplate") + Active("StampTemplate"));

            TestGame.Load(Constants.Scene_Camera);
            TestGame.Tap("BtnModelLibrary");
            UnityEngine.Object.FindObjectOfType<ModelLibrary>().RefreshCategory();
            // With no model packages, the model library is expected to offer no BtnChoose.
            Assert.Null(Program.Find("BtnChoose"));
        }
        finally
        {
            for (int i = 0; i < lists.Length; i++)
            {
                lists[i].AddRange(kept[i]);
            }
        }
    }

    [Theory]
    [InlineData(false, 0, 0, LockScreenController.LockMode.Error)]
    [InlineData(true, 0, 0, LockScreenController.LockMode.None)]
    [InlineData(true, 150, 0, LockScreenController.LockMode.LockByIAP)]
    [InlineData(true, 150, 1, LockScreenController.LockMode.Open)]
    public void TheLockModeFollowsTheShopItem(bool sold, int price, int bought, LockScreenController.LockMode mode)
    {
        // A null item stands for an unsold one. The rows map null to Error, a price of 0 to None,
        // a price with no purchase to LockByIAP and a counted purchase to Open.
        ShopItemModel item = sold ? new ShopItemModel { consume_num = price, buy_count = bought } : null;
        Assert.Equal(mode, new GameObject("Probe").AddComponent<LockProbe>().Mode(item));
    }

    /// <summary>
    /// A minimal ALibrary subclass that exposes the protected GetLockMode. Its overrides do
    /// nothing, so no categories are built.
    /// </summary>
    private class LockProbe : ALibrary
    {
        public LockScreenController.LockMode Mode(ShopItemModel item)
        {
            return GetLockMode(item);
        }

        protected override IEnumerator RegenerateCategories_IE()
        {
            yield break;
        }

        public override void RefreshCategory()
        {
        }
    }

    /// <summary>
    /// Boots, picks a 4:3 photo and goes on to the studio without cropping.
    /// </summary>
    private static void Studio(string data = null)
    {
        TestGame.Boot(data);
        Pick(Photo(64, 48));
        // Moves on without touching a crop handle.
        TestGame.Tap("BtnNext");
        Assert.Equal(Constants.Scene_Studio, Application.loadedLevelName);
    }

    private static void Pick(string image)
    {
        // The picker reads this variable when BtnEdit is tapped. It is cleared in the finally
        // block even if the tap throws, so a later tap never reuses the image.
        Environment.SetEnvironmentVariable("GAME_PICKER_IMAGE", image);
        try
        {
            TestGame.Tap("BtnEdit");
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_PICKER_IMAGE", null);
        }
    }

    private static string Photo(int width, int height)
    {
        // Each call makes its own temporary subdirectory, so photos never overwrite one another;
        // the image is a blank texture encoded as JPG.
        string path = Path.Combine(Directory.CreateTempSubdirectory("photo").FullName, "photo.jpg");
        File.WriteAllBytes(path, new Texture2D(width, height).EncodeToJPG());
        return path;
    }

    /// <summary>
    /// Places the n-th stamp of the first stamp pack through the stamp library.
    /// </summary>
    private static Stamp Place(int n)
    {
        TestGame.Tap("BtnStamp");
        TestGame.Tap("StampTemplate#" + n);
        return StudioStampManager.GetInstance.Stamps.Last();
    }

    /// <summary>
    /// Holds the fingers there (none: lifts them) for a few frames.
    /// </summary>
    private static void Touch(params Vector2[] fingers)
    {
        // An empty array means no touches, which lifts every finger. Three frames let the scene's
        // Update code see the new state.
        Input.SetTouches(fingers);
        Player.Frames(3);
    }

    /// <summary>
    /// Presses the crop handle, drags it by (dx, dy) pixels and lets go.
    /// </summary>
    private static void Drag(CropperController cropper, string handle, int dx, int dy)
    {
        // Handles are matched by the name of their Button value, for example "TopRight"; First
        // throws if none matches.
        CropperButton button = cropper.Buttons.First(b => b.Button.ToString() == handle);
        // Turns the handle's world position into screen pixels: scale by half of
        // Constants.TargetHeight, then shift to the screen centre at (640, 360).
        Vector3 at = button.transform.position * (Constants.TargetHeight / 2f) + new Vector3(640f, 360f);
        Touch(at);
        Touch((Vector2)at + new Vector2(dx, dy));
        Touch();
    }

    private static int Active(string name)
    {
        int n = 0;
        // Counts name#1, name#2 and so on until the first missing one. It returns 0 if name#1 is
        // missing and ignores anything after a gap.
        while (Program.Find(name + "#" + (n + 1)) != null)
        {
            n++;
        }
        return n;
    }

    /// <summary>
    /// The kinds of the edit history's entries, oldest first.
    /// </summary>
    private static string History()
    {
        // Reads the private Actions list by reflection and joins each entry's Type field, oldest
        // first. An empty history gives "".
        IList actions = (IList)typeof(HistoryController).GetField("Actions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(HistoryController.GetInstance);
        return string.Join(",", actions.Cast<object>().Select(a => a.GetType().GetField("Type").GetValue(a)));
    }

    private static Vector2 Round(Vector3 v)
    {
        // Drops z and rounds x and y to whole units. Math.Round rounds halves to the even number.
        return new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
    }

    private static void AssertRect(float x, float y, float w, float h, Rect r)
    {
        // Rounding to three decimals absorbs float error such as 0.2499999 before the exact
        // comparison.
        Assert.Equal(new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }.Select(v => (float)Math.Round(v, 3)));
    }
}
