// Builds what the game's Unity scene and prefabs would hold: the camera, the canvas with its panels,
// GameManager and EditManager with every field wired, the piece prefabs and the effects. Art is
// blank: empty sprites and clips.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SceneBuilder
{
    /// <summary>
    /// root holds the whole scene and starts inactive; canvas is the UI canvas whose children are
    /// the panels; prefabs holds the templates and is built inactive, so nothing under it ever
    /// becomes active in the hierarchy.
    /// </summary>
    public Transform root, canvas, prefabs;
    public GameManager gameManager;
    public EditManager editManager;

    /// <summary>
    /// Size in world units of each piece type, given to both its sprite and its box collider; a
    /// type with no entry here, such as DaPao, falls back to 1 by 1 in BuildPiece.
    /// </summary>
    static readonly Dictionary<enZuJianType, Vector2> pieceSizes = new Dictionary<enZuJianType, Vector2>
    {
        { enZuJianType.ShengZi, new Vector2(0.1f, 0.5f) },
        { enZuJianType.ZhiDian, new Vector2(0.3f, 0.3f) },
        { enZuJianType.DiBan, new Vector2(8, 0.5f) },
        { enZuJianType.Player, new Vector2(0.8f, 1.2f) },
        { enZuJianType.Men, new Vector2(1, 1.5f) },
        { enZuJianType.Qiang1, new Vector2(0.5f, 2) },
        { enZuJianType.Qiang2, new Vector2(0.5f, 2) },
        { enZuJianType.TuZhu, new Vector2(0.2f, 0.5f) },
    };

    /// <summary>
    /// UI objects get their RectTransform at creation, which the casts to RectTransform elsewhere
    /// rely on. The parent is set before SetActive and before any component is added, so a
    /// component added under the inactive root does not wake until Build activates that root.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool isUi = false, bool active = true)
    {
        var go = isUi ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool isUi = false, bool active = true) where T : Component =>
        Make(name, parent, isUi, active).AddComponent<T>();

    /// <summary>
    /// A Text under the parent, empty unless given; GameHost.ScreenText leaves out empty texts, so
    /// such a label shows only once the game writes to it.
    /// </summary>
    static Text Label(Transform parent, string name, string text = "")
    {
        var label = Add<Text>(name, parent, true);
        label.text = text;
        return label;
    }

    /// <summary>A button named after its handler, calling it as the inspector would.</summary>
    static Button AddButton(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var button = Add<Button>(name, parent, true, active);
        button.onClick.AddListener(onClick);
        return button;
    }

    public static SceneBuilder Build(bool isEditMode)
    {
        var scene = new SceneBuilder();
        // The root stays inactive while everything is wired, so no script's Awake or OnEnable runs
        // against an unset field.
        scene.root = Make("Scene", null, false, false).transform;
        // Templates sit under this holder, which is never activated, so they stay asleep even
        // after the root wakes.
        scene.prefabs = Make("Prefabs", scene.root, false, false).transform;
        var sceneCamera = Add<Camera>("Main Camera", scene.root);
        // The camera sits 10 units back on z, facing the z = 0 plane where the pieces lie;
        // orthographicSize 5 is a half-height of 5 world units.
        sceneCamera.orthographicSize = 5;
        sceneCamera.transform.position = new Vector3(0, 0, -10);
        // The background object carries only a CanvasScaler, with no Canvas component of its own.
        var backGroundCanvasScaler = Add<CanvasScaler>("BackGroundCanvas", scene.root, true);
        var uiCanvas = Add<Canvas>("Canvas", scene.root, true);
        scene.canvas = uiCanvas.transform;
        var gameScene = Make("GameScene", scene.root).transform;

        // Both managers sit directly under the root, outside the canvas.
        var gameManager = scene.gameManager = Add<GameManager>("GameManager", scene.root);
        var editManager = scene.editManager = Add<EditManager>("EditManager", scene.root);
        gameManager.isEditMode = isEditMode;
        gameManager.sceneCamera = sceneCamera;
        gameManager.backGroundCanvasScaler = backGroundCanvasScaler;
        gameManager.uiCanvasScaler = uiCanvas.gameObject.AddComponent<CanvasScaler>();
        gameManager.gameSceneTransfrom = gameScene;
        gameManager.audioSource = gameManager.gameObject.AddComponent<AudioSource>();
        // Each public AudioClip field of GameManager gets an empty clip named after the field, so
        // every sound reference is set and the clips can be told apart by name.
        foreach (var field in typeof(GameManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(gameManager, new AudioClip { name = field.Name });
        }
        editManager.sceneCamera = sceneCamera;
        editManager.canvas = uiCanvas;

        // Panels become canvas children in the order they are built here, which is the order
        // GameHost.ScreenText lists them; all start inactive, and PromptText is added last and
        // hidden.
        gameManager.juQingPanel = scene.BuildJuQingPanel();
        gameManager.startPanel = scene.BuildStartPanel();
        gameManager.gamePanel = scene.BuildGamePanel(gameScene);
        gameManager.gameOverPanel = scene.BuildGameOverPanel();
        editManager.zuJianButtonsPanel = scene.BuildZuJianButtonsPanel();
        editManager.addZuJianPanel = scene.BuildAddZuJianPanel();
        gameManager.promptText = Label(scene.canvas, "PromptText");
        gameManager.promptText.gameObject.SetActive(false);

        // Activating the root last wakes every script under it with its fields already wired,
        // while the prefab holder stays off.
        scene.root.gameObject.SetActive(true);
        return scene;
    }

    JuQingPanel BuildJuQingPanel()
    {
        var panel = Add<JuQingPanel>("JuQingPanel", canvas, true, false);
        panel.juQingImage = Add<Image>("JuQingImage", panel.transform, true);
        panel.juQingText = Label(panel.transform, "JuQingText");
        panel.juQingJinDuText = Label(panel.transform, "JuQingJinDuText");
        // The panel keeps NextButton's own label as nextPromptText; the button itself is reached
        // only through its click listener.
        panel.nextPromptText = Label(AddButton("NextButton", panel.transform, panel.OnNextButtonClick).transform, "Label");
        return panel;
    }

    StartPanel BuildStartPanel()
    {
        var panel = Add<StartPanel>("StartPanel", canvas, true, false);
        panel.gameNameZhGo = Label(panel.transform, "GameNameZh", "[游戏名]").gameObject;
        panel.gameNameEnGo = Label(panel.transform, "GameNameEn", "[Game name]").gameObject;
        panel.grid = Add<GridLayoutGroup>("Grid", panel.transform, true);
        // Cells are 150 by 150 with 20 between them, so five cells in a row span 5 × 150 + 4 × 20
        // = 830 units.
        panel.grid.constraintCount = 5;
        panel.grid.cellSize = new Vector2(150, 150);
        panel.grid.spacing = new Vector2(20, 20);
        panel.restoreButtoonText = Label(AddButton("RestoreButton", panel.transform, panel.OnRestoreButtonClick).transform, "Label");
        panel.removeAdButtonText = Label(AddButton("RemoveAdButton", panel.transform, panel.OnRemoveAdButtonClick).transform, "Label");
        panel.soundButtonText = Label(AddButton("SoundButton", panel.transform, panel.OnSoundButtonClick).transform, "Label");

        // The level item template: its Image is the background whose green colour
        // GameHost.ScreenText reads as cleared, and LevelText must stay a direct child, because
        // ScreenText finds the item through the text's parent.
        var item = Add<PreLevelItem>("LevelItem", prefabs, true);
        item.levelBkImage = item.gameObject.AddComponent<Image>();
        item.levelText = Label(item.transform, "LevelText");
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnLevelClick);
        panel.preLevelItem = item.gameObject;
        return panel;
    }

    GamePanel BuildGamePanel(Transform gameScene)
    {
        var panel = Add<GamePanel>("GamePanel", canvas, true, false);
        panel.currentLevelText = Label(panel.transform, "CurrentLevelText");
        // The ChongZhi and FanHui buttons are wired to the panel but kept in no field.
        AddButton("ChongZhiButton", panel.transform, panel.OnChongZhiButtonClick);
        AddButton("FanHuiButton", panel.transform, panel.OnFanHuiButtonClick);
        panel.qieHenMaterial = new Material();
        panel.qieHenWidthCurve = new AnimationCurve();
        // Cut lines go under GameScene in world space, not under the canvas.
        panel.lineRootTransfrom = Make("Lines", gameScene).transform;
        panel.preLineGo = Add<LineRenderer>("Line", prefabs).gameObject;
        // One prefab per enZuJianType, added in Enum.GetValues order, which is ascending value.
        foreach (enZuJianType type in Enum.GetValues(typeof(enZuJianType)))
        {
            panel.zuJianYuSheGoList.Add(BuildPiece(type));
        }
        panel.preZiDanGo = BuildShot<PreZiDanItem>("ZiDan");
        panel.prePaoDanGo = BuildShot<PrePaoDanItem>("PaoDan");
        panel.preZhaDanTeXiaoGo = BuildEffect("ZhaDanTeXiao");
        panel.preHeDanTeXiaoGo = BuildEffect("HeDanTeXiao");
        var hongXin = Add<PreHongXin>("HongXin", prefabs);
        hongXin.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
        panel.preHongXinGo = hongXin.gameObject;
        return panel;
    }

    /// <summary>One prefab per type: its item, a blank sprite of the piece's size, a box and a body,
    /// and the children the piece scripts look up.</summary>
    GameObject BuildPiece(enZuJianType type)
    {
        var piece = Add<PreZuJianItem>(type.ToString(), prefabs);
        piece.zuJianType = type;
        // Types with no entry in pieceSizes get a 1 by 1 sprite and box.
        Vector2 size = pieceSizes.TryGetValue(type, out var s) ? s : Vector2.one;
        var spriteRenderer = piece.gameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = new Sprite();
        spriteRenderer.size = size;
        var box = piece.gameObject.AddComponent<BoxCollider2D>();
        box.size = size;
        // Only ShengZi's box is a trigger; every other piece's box collides.
        box.isTrigger = type == enZuJianType.ShengZi;
        var body = piece.gameObject.AddComponent<Rigidbody2D>();
        // ZhiDian and DiBan bodies are frozen in position and rotation; every other piece keeps a
        // free body.
        if (type == enZuJianType.ZhiDian || type == enZuJianType.DiBan) body.constraints = RigidbodyConstraints2D.FreezeAll;
        switch (type)
        {
            // Player gets an active ShengZi child and an inactive HuaBan; ShaShou, LaoHu, ShiZi,
            // Lang and Gou get only the inactive HuaBan.
            case enZuJianType.Player:
                Make("ShengZi", piece.transform);
                Make("HuaBan", piece.transform, false, false);
                break;
            case enZuJianType.ShaShou:
            case enZuJianType.LaoHu:
            case enZuJianType.ShiZi:
            case enZuJianType.Lang:
            case enZuJianType.Gou:
                Make("HuaBan", piece.transform, false, false);
                break;
            // Men carries two labels, one in Chinese and one in English.
            case enZuJianType.Men:
                Label(piece.transform, "Text_Zh", "出口");
                Label(piece.transform, "Text_En", "Exit");
                break;
            // DaPao's PaoDanPosition sits 0.6 units along its local x.
            case enZuJianType.DaPao:
                Make("PaoDanPosition", piece.transform).transform.localPosition = new Vector3(0.6f, 0, 0);
                break;
        }
        return piece.gameObject;
    }

    /// <summary>The bullet and the shell: the script, a trigger box and a frozen body on a child; the
    /// script moves the root.</summary>
    GameObject BuildShot<T>(string name) where T : MonoBehaviour
    {
        // BuildShot<PreZiDanItem>("ZiDan") gives a root ZiDan with no script of its own and a
        // child ZiDanBody holding the script, the 0.2 by 0.2 trigger box and the frozen body.
        var shot = Make(name, prefabs);
        var body = Add<T>(name + "Body", shot.transform);
        var box = body.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.2f, 0.2f);
        box.isTrigger = true;
        body.gameObject.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        return shot;
    }

    GameObject BuildEffect(string name)
    {
        // The effect gets three blank sprites as its frames.
        var effect = Add<ZhenDongHua>(name, prefabs);
        effect.spriteRenderer = effect.gameObject.AddComponent<SpriteRenderer>();
        effect.spriteList = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        effect.isLoop = false;
        return effect.gameObject;
    }

    GameOverPanel BuildGameOverPanel()
    {
        // The success and failure labels in both languages are kept as GameObjects, and the two
        // buttons through their labels.
        var panel = Add<GameOverPanel>("GameOverPanel", canvas, true, false);
        panel.successZhGo = Label(panel.transform, "SuccessZh", "过关成功").gameObject;
        panel.successEnGo = Label(panel.transform, "SuccessEn", "Success").gameObject;
        panel.failZhGo = Label(panel.transform, "FailZh", "闯关失败").gameObject;
        panel.failEnGo = Label(panel.transform, "FailEn", "Failure").gameObject;
        panel.nextLevelButtonText = Label(AddButton("NextLevelButton", panel.transform, panel.OnNextLevelButtonClick).transform, "Label");
        panel.restartButtonText = Label(AddButton("RestartButton", panel.transform, panel.OnRestartButtonClick).transform, "Label");
        return panel;
    }

    ZuJianButtonsPanel BuildZuJianButtonsPanel()
    {
        var panel = Add<ZuJianButtonsPanel>("ZuJianButtonsPanel", canvas, true, false);
        // NullImage starts hidden, centred on the screen and as large as it: on an 800 by 600
        // screen it sits at (400, 300) with size 800 by 600, so a tap anywhere lands on it, and
        // GameHost.Tap clicks it when no overlay button is under the point.
        var nullImage = AddButton("NullImage", panel.transform, panel.OnNullClick, false);
        nullImage.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        ((RectTransform)nullImage.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        panel.nullImageGo = nullImage.gameObject;
        // Overlay buttons for pieces go under ZuJianUiButtons, the root that GameHost.OverlayAt
        // searches; the template here has a Button but no listener.
        panel.zuJianUiButtonRoot = Make("ZuJianUiButtons", panel.transform, true).transform;
        var uiButton = Add<PreZuJianUiButtonItem>("ZuJianUiButton", prefabs, true);
        uiButton.gameObject.AddComponent<Button>();
        panel.preZuJianUiButtonGo = uiButton.gameObject;

        // CaoZuoButtons starts hidden and holds the add, delete and connect buttons; the three
        // buttons after it sit on the panel itself and show whenever the panel does.
        panel.caoZuoButtonsGo = Make("CaoZuoButtons", panel.transform, true, false);
        panel.addJieDianButtonGo = AddButton("AddJieDianButton", panel.caoZuoButtonsGo.transform, panel.OnAddJieDianButton).gameObject;
        panel.deleteJieDianButtonGo = AddButton("DeleteZuJianButton", panel.caoZuoButtonsGo.transform, panel.OnDeleteZuJianButtonClick).gameObject;
        panel.lianJieJieDianButtonGo = AddButton("LianJieJieDianButton", panel.caoZuoButtonsGo.transform, panel.OnLianJieJieDianButtonClick).gameObject;
        AddButton("InitLevelButton", panel.transform, panel.OnInitLevelButtonClick);
        AddButton("SaveGuanKaButton", panel.transform, panel.OnSaveGuanKaButtonClick);
        AddButton("AddZuJianButton", panel.transform, panel.OnAddZuJianButtonClick);
        return panel;
    }

    AddZuJianPanel BuildAddZuJianPanel()
    {
        var panel = Add<AddZuJianPanel>("AddZuJianPanel", canvas, true, false);
        foreach (enZuJianType type in Enum.GetValues(typeof(enZuJianType)))
        {
            // Each button is named after its type and passes that type's int value; foreach gives
            // the lambda a fresh variable on each pass, so the Men button sends
            // (int)enZuJianType.Men rather than the last type.
            AddButton(type.ToString(), panel.transform, () => panel.OnZuJianClick((int)type));
        }
        AddButton("CloseButton", panel.transform, panel.OnCloseButtonClick);
        return panel;
    }
}
