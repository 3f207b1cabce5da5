// Stand-in for the Unity engine: its objects, components and behaviours, written from what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_destroyed;

        // A destroyed Object compares equal to null.
        public static bool operator ==( Object a, Object b ) => Alive( a ) ? ReferenceEquals( a, b ) : !Alive( b );
        public static bool operator !=( Object a, Object b ) => !( a == b );
        public override bool Equals( object other ) => other is Object o ? this == o : other == null && !Alive( this );
        public override int GetHashCode() => RuntimeHelpers.GetHashCode( this );
        static bool Alive( Object o ) => (object)o != null && !o.m_destroyed;

        public static Object Instantiate( Object original ) => Host.Clone( original, null, default );
        public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) => Host.Clone( original, position, rotation );
        /// <summary>
        /// Only a GameObject can be destroyed here; a component throws on the cast, unlike Unity,
        /// which removes just that component.
        /// </summary>
        public static void Destroy( Object obj ) => Host.s_doomed.Add( (GameObject)obj );
        public static T FindObjectOfType< T >() where T : Object => Host.Live().SelectMany( g => g.m_components ).OfType< T >().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List< Component > m_components = new List< Component >();
        internal bool m_active = true;

        /// <summary>Of the component types, only RectTransform is taken: it replaces the plain Transform.</summary>
        public GameObject( string name, params Type[] components )
        {
            this.name = name;
            transform = Attach( components.Contains( typeof( RectTransform ) ) ? new RectTransform() : new Transform() );
            Host.s_scene.Add( this );
        }

        public Transform transform { get; private set; }
        public bool activeSelf => m_active;
        internal bool Live => m_active && ( transform.parent == null || transform.parent.gameObject.Live );

        /// <summary>
        /// Only sets the flag; Unity would also call OnEnable or OnDisable on its behaviours.
        /// </summary>
        public void SetActive( bool value ) => m_active = value;
        public T GetComponent< T >() => m_components.OfType< T >().FirstOrDefault();

        public T AddComponent< T >() where T : Component, new()
        {
            T component = Attach( new T() );
            // During a scene build Awake waits for Load, unlike Unity, which calls it inside
            // AddComponent on an active object.
            if( !Host.s_building && Live && component is MonoBehaviour behaviour )
            {
                Host.Awake( behaviour );
            }
            return component;
        }

        T Attach< T >( T component ) where T : Component
        {
            component.gameObject = this;
            m_components.Add( component );
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent< T >() => gameObject.GetComponent< T >();

        /// <summary>What this component draws, for Host.Listing; null when it draws nothing.</summary>
        internal virtual string Shows => null;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        /// <summary>
        /// Returns nothing, unlike Unity, which returns a Coroutine that can be stopped or yielded.
        /// </summary>
        public void StartCoroutine( IEnumerator routine ) => Host.Step( new Host.Routine { m_owner = this, m_body = routine } );

        internal void Call( string method ) => GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic )?.Invoke( this, null );
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance< T >() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List< Transform > m_children = new List< Transform >();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            // There is no scale, and parent rotation is ignored, unlike Unity.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 world = position;
                m_parent?.m_children.Remove( this );
                m_parent = value;
                value?.m_children.Add( this );
                position = world;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Rect rect => new Rect( -sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y );
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds( float seconds )
        {
            m_seconds = seconds;
        }
    }
}
