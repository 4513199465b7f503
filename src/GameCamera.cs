/*
 * Keeps one shared game camera, found in the scene by its type name or else spawned from a prefab
 * under Resources. It hands out its Camera and its follow, move and zoom components through
 * getters that look each one up on first use and cache it. Instance and Awake both store the first
 * instance they see and call Init. Init checks a flag, so calling it a second time does nothing.
 * GetScreenShot reuses a secondary camera and one render texture that Init allocates, and returns
 * that same texture on every call.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public Camera m_screenCam;
    public GameObject m_blackBG;
    
    const string PREFAB_PATH = "Prefabs/GameCamera";
    
    /// <summary>
    /// Static cache for the instance; once set, Instance returns it without searching the scene
    /// again.
    /// </summary>
    static GameCamera m_instance;
    
    // private properties
    Camera m_camera;
    bool isInit = false;
    RenderTexture m_screenShotTexture;
    
    // attached component
    CameraFollow m_follow;
    CameraMove m_move;
    CameraZoom m_zoom;
    
    // instance
    public static GameCamera Instance
    {
        get
        {
            // GameObject.Find matches by object name, so the scene object must be named exactly
            // "GameCamera" to be found instead of spawning a new one from the prefab.
            string name = typeof(GameCamera).Name;
            if( m_instance == null )
            {
                GameObject go = GameObject.Find( name );
                if( go == null )
                {
                    go = Instantiate( Resources.Load( PREFAB_PATH ) ) as GameObject; //Create from prefab
                }
                
                if( go != null )
                {
                    m_instance = go.GetComponent<GameCamera>();
                    m_instance.Init();
                }
            }
            
            return m_instance;
        }
    }
    
    // properties
    public Camera Camera
    {
        get
        {
            if( m_camera == null )
                m_camera = GetComponent<Camera>();
            return m_camera;
        }
    }
    
    public bool IsShowBG
    {
        get { return m_blackBG.activeInHierarchy; }
        set { m_blackBG.SetActive( value ); }
    }
    
    public CameraFollow Follower
    {
        get
        {
            if( m_follow == null )
                m_follow = GetComponent<CameraFollow>();
            return m_follow;
        }
    }
    
    public CameraMove Mover
    {
        get
        {
            if( m_move == null )
                m_move = GetComponent<CameraMove>();
            return m_move;
        }
    }
    
    public CameraZoom Zoomer
    {
        get
        {
            if( m_zoom == null )
                m_zoom = GetComponent<CameraZoom>();
            return m_zoom;
        }
    }
    
    void Awake()
    {
        if( m_instance == null )
        {
            m_instance = this;
            // m_instance was just assigned, so Instance returns this object directly without
            // searching, and Init runs on it.
            Instance.Init();
        }
    }
    
    // function
    public void Init()
    {
        if( isInit )
            return;
        
        // The screenshot camera stays disabled and renders only inside GetScreenShot.
        m_screenCam.gameObject.SetActive( false );
        Camera.SetupCurrent( Camera );
        // The texture is sized to the screen at Init time, with a 24-bit depth buffer, and is not
        // recreated if the screen size changes later.
        m_screenShotTexture = new RenderTexture( Screen.width, Screen.height, 24 );
        
        isInit = true;
    }
    
    public RenderTexture GetScreenShot()
    {
        // Copying the main camera's orthographic size makes the screenshot cover the same view
        // area as the main camera.
        m_screenCam.orthographicSize = Camera.orthographicSize;
        m_screenCam.gameObject.SetActive( true );
        m_screenCam.targetTexture = m_screenShotTexture;
        m_screenCam.Render();
        // Detaching the target afterwards means the texture is written only by the explicit Render
        // call above.
        m_screenCam.targetTexture = null;
        m_screenCam.gameObject.SetActive( false );
        
        return m_screenShotTexture;
    }
}
