/*
 * Base MonoBehaviour that the other components extend so they can reach their GameObject,
 * Transform and common components through short properties. Each getter looks the component up on
 * first use and keeps the reference in a private field, so later reads skip the lookup. Because
 * the null check repeats on every read, a missing component returns null and is looked up again
 * next time. Cache fills most fields in one call.
 */
using UnityEngine;
 
public class BaseClass : MonoBehaviour
{
    private GameObject _gc;
		public GameObject gc
		{
			get
			{
				if(_gc==null)_gc = gameObject;
				return _gc;
			}
		}

    private Transform _tc;
    public Transform tc
    {
    	get
			{
				if(_tc==null)_tc = transform;
				return _tc;
			}
    }

    private SpriteRenderer _sc;
    public SpriteRenderer sc
    {
      get
      {
        if(_sc==null)_sc = GetComponent<SpriteRenderer>();
        return _sc;
      }
    }

    private TextMesh _txt;
    public TextMesh txt
    {
      get
      {
        if(_txt==null)_txt = GetComponent<TextMesh>();
        return _txt;
      }
    }

    private Renderer _rc;
    public Renderer rc
    {
    	get
			{
				// renderer, particleSystem, collider2D, rigidbody2D and camera are Component's
				// built-in shortcut properties rather than GetComponent calls.
				if(_rc==null)_rc = renderer;
				return _rc;
			}
    }

    private ParticleSystem _pc;
    public ParticleSystem pc
    {
    	get
			{
				if(_pc==null)_pc = particleSystem;
				return _pc;
			}
    }

    private Collider2D _cc2d;
    public Collider2D cc2d
    {
    	get
			{
				if(_cc2d==null)_cc2d = collider2D;
				return _cc2d;
			}
    }

    private BoxCollider2D _bcc2d;
    public BoxCollider2D bcc2d
    {
      get
      {
        if(_bcc2d==null)_bcc2d = GetComponent<BoxCollider2D>();
        return _bcc2d;
      }
    }

    private MyButton _btn;
    public MyButton btn
    {
      get
      {
        if(_btn==null)_btn = GetComponent<MyButton>();
        return _btn;
      }
    }

    private MeshFilter _mf;
    public MeshFilter mf
    {
      get
      {
        if(_mf==null)_mf = GetComponent<MeshFilter>();
        return _mf;
      }
    }

    private MeshRenderer _mr;
    public MeshRenderer mr
    {
      get
      {
        if(_mr==null)_mr = GetComponent<MeshRenderer>();
        return _mr;
      }
    }

    private Rigidbody2D _rb2d;
    public Rigidbody2D rb2d
    {
    	get
			{
				if(_rb2d==null)_rb2d = rigidbody2D;
				return _rb2d;
			}
    }

    private Animator _anim;
    public Animator anim
    {
    	get
			{
				if(_anim==null)_anim = GetComponent<Animator>();
				return _anim;
			}
    }

		/// <summary>
		/// Fills nine of the cached fields up front; pc, btn, mf, mr and cam are not included and
		/// stay lazy. Components missing at this point stay null and are looked up again when their
		/// property is read.
		/// </summary>
		public void Cache()
		{
			_gc = gameObject;
			_tc = transform;
			_sc = GetComponent<SpriteRenderer>();
			_txt = GetComponent<TextMesh>();
			_rc = renderer;
			_cc2d = collider2D;
			_bcc2d = GetComponent<BoxCollider2D>();
			_rb2d = rigidbody2D;
			_anim = GetComponent<Animator>();
		}

		private Camera _cam;
		/// <summary>
		/// ColorFollower reads this to tint a Camera on the same object; Anchor declares its own
		/// cam field, which hides this property.
		/// </summary>
		public Camera cam
		{
			get
			{
				if(_cam==null)_cam = camera;
				return _cam;
			}
		}
}
