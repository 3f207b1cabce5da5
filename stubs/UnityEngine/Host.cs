// Stand-in for the Unity engine: its frame loop, and the host calls that the start and the tests use
// to do the editor's part (not Unity's API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            internal MonoBehaviour m_owner;
            internal IEnumerator m_body;
            internal int m_frame;
            internal float m_resume;
        }

        internal static List< GameObject > s_scene = new List< GameObject >();
        internal static List< GameObject > s_doomed = new List< GameObject >();
        internal static HashSet< KeyCode > s_keys = new HashSet< KeyCode >();
        internal static HashSet< KeyCode > s_lastKeys = new HashSet< KeyCode >();
        internal static string s_levelToLoad;
        internal static bool s_building;
        internal static float s_time;
        static int s_frame;
        static List< Routine > s_routines = new List< Routine >();
        static Dictionary< string, Action > s_builders = new Dictionary< string, Action >();

        public static void AddScene( string name, Action builder ) => s_builders[ name ] = builder;

        /// <summary>Destroys every object of the scene, runs the named builder, then awakens what it made.</summary>
        public static void Load( string name )
        {
            s_scene.ToList().ForEach( Kill );
            s_building = true;
            s_builders[ name ]();
            s_building = false;
            Behaviours().ForEach( Awake );
        }

        /// <summary>Takes an object that a builder made out of the scene: only its copies live.</summary>
        public static T Prefab< T >( T obj ) where T : Object
        {
            Tree( Root( obj ) ).ToList().ForEach( g => s_scene.Remove( g ) );
            return obj;
        }

        public static void Hold( params KeyCode[] keys ) => s_keys = new HashSet< KeyCode >( keys );

        public static void Frame( float deltaTime )
        {
            Time.deltaTime = deltaTime;
            s_time += deltaTime;
            s_frame++;
            List< MonoBehaviour > behaviours = Behaviours();
            foreach( MonoBehaviour behaviour in behaviours.Where( b => b.gameObject.Live ) )
            {
                Awake( behaviour );
                if( behaviour.enabled && !behaviour.m_started )
                {
                    behaviour.m_started = true;
                    behaviour.Call( "Start" );
                }
            }
            // Only Awake, Start and Update are called; unlike Unity, there is no FixedUpdate,
            // LateUpdate, OnEnable or OnDisable.
            foreach( MonoBehaviour behaviour in behaviours.Where( b => b.m_started && b.enabled && b.gameObject.Live ) )
            {
                behaviour.Call( "Update" );
            }
            foreach( Routine routine in s_routines.Where( r => r.m_frame < s_frame && r.m_resume <= s_time ).ToList() )
            {
                Step( routine );
            }
            s_doomed.ForEach( Kill );
            s_doomed.Clear();
            s_lastKeys = s_keys;
            if( s_levelToLoad != null )
            {
                string level = s_levelToLoad;
                s_levelToLoad = null;
                Load( level );
            }
        }

        /// <summary>Sets fields by name, as the scene loader does. An object[] of names and values
        /// given for a field of another type makes that type's object from them; arrays are converted
        /// element by element.</summary>
        public static T Set< T >( T target, params object[] namesAndValues )
        {
            for( int i = 0; i < namesAndValues.Length; i += 2 )
            {
                FieldInfo field = Fields( target.GetType() ).First( f => f.Name == (string)namesAndValues[ i ] );
                field.SetValue( target, Convert( namesAndValues[ i + 1 ], field.FieldType ) );
            }
            return target;
        }

        /// <summary>One line for each thing that an active object draws: its name, what it shows and where.</summary>
        public static string Listing() => string.Join( "\n", Live().SelectMany( g => g.m_components
            .Where( c => c.Shows != null && !( c is Behaviour b && !b.enabled ) )
            .Select( c => $"{g.name}: {c.Shows} at {g.transform.position}" ) ) );

        internal static List< GameObject > Live() => s_scene.Where( g => g.Live ).ToList();

        internal static void Awake( MonoBehaviour behaviour )
        {
            if( !behaviour.m_awoken )
            {
                behaviour.m_awoken = true;
                behaviour.Call( "Awake" );
            }
        }

        /// <summary>Runs a coroutine to its next yield; it ends with its object.</summary>
        internal static void Step( Routine routine )
        {
            s_routines.Remove( routine );
            if( routine.m_owner != null && routine.m_owner.gameObject.Live && routine.m_body.MoveNext() )
            {
                routine.m_frame = s_frame;
                // Only WaitForSeconds delays; null, WaitForEndOfFrame or any other value resumes
                // on the next frame after Update, while Unity runs WaitForEndOfFrame later in the
                // same frame.
                routine.m_resume = s_time + ( routine.m_body.Current is WaitForSeconds wait ? wait.m_seconds : 0 );
                s_routines.Add( routine );
            }
        }

        /// <summary>Copies an object with its children and components, field by field, pointing every
        /// reference into the original at the copy.</summary>
        internal static Object Clone( Object original, Vector3? position, Quaternion rotation )
        {
            // Every field is copied, including private unserialized ones, whereas Unity's
            // Instantiate carries over only serialized data.
            Dictionary< object, object > copies = new Dictionary< object, object >( ReferenceEqualityComparer.Instance );
            foreach( GameObject g in Tree( Root( original ) ) )
            {
                copies[ g ] = RuntimeHelpers.GetUninitializedObject( g.GetType() );
                g.m_components.ForEach( c => copies[ c ] = RuntimeHelpers.GetUninitializedObject( c.GetType() ) );
            }
            foreach( KeyValuePair< object, object > pair in copies )
            {
                foreach( FieldInfo field in Fields( pair.Key.GetType() ) )
                {
                    field.SetValue( pair.Value, Remap( field.GetValue( pair.Key ), copies ) );
                }
            }
            Transform root = ( (GameObject)copies.Values.First() ).transform;
            root.m_parent = null;
            if( position.HasValue )
            {
                root.position = position.Value;
                root.rotation = rotation;
            }
            s_scene.AddRange( copies.Values.OfType< GameObject >() );
            foreach( MonoBehaviour behaviour in copies.Values.OfType< MonoBehaviour >() )
            {
                behaviour.m_awoken = behaviour.m_started = false;
                if( !s_building && behaviour.gameObject.Live )
                {
                    Awake( behaviour );
                }
            }
            return (Object)copies[ original ];
        }

        static object Remap( object value, Dictionary< object, object > copies )
        {
            if( value != null && copies.TryGetValue( value, out object copy ) )
            {
                return copy;
            }
            if( value is Array array )
            {
                Array result = (Array)array.Clone();
                for( int i = 0; i < result.Length; i++ )
                {
                    result.SetValue( Remap( array.GetValue( i ), copies ), i );
                }
                return result;
            }
            if( value is IList list )
            {
                IList result = (IList)Activator.CreateInstance( value.GetType() );
                foreach( object item in list )
                {
                    result.Add( Remap( item, copies ) );
                }
                return result;
            }
            return value;
        }

        static object Convert( object value, Type type )
        {
            if( value == null || type.IsInstanceOfType( value ) )
            {
                return value;
            }
            if( type.IsArray )
            {
                Array source = (Array)value;
                Array result = Array.CreateInstance( type.GetElementType(), source.Length );
                for( int i = 0; i < source.Length; i++ )
                {
                    result.SetValue( Convert( source.GetValue( i ), type.GetElementType() ), i );
                }
                return result;
            }
            if( value is object[] namesAndValues )
            {
                return Set( Activator.CreateInstance( type, true ), namesAndValues );
            }
            return System.Convert.ChangeType( value, type );
        }

        static List< MonoBehaviour > Behaviours() => Live().SelectMany( g => g.m_components ).OfType< MonoBehaviour >().ToList();

        static GameObject Root( Object obj ) => obj as GameObject ?? ( (Component)obj ).gameObject;

        static IEnumerable< GameObject > Tree( GameObject root ) => root.transform.m_children.SelectMany( c => Tree( c.gameObject ) ).Prepend( root );

        static IEnumerable< FieldInfo > Fields( Type type ) => type == null ? Enumerable.Empty< FieldInfo >()
            : type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ).Concat( Fields( type.BaseType ) );

        static void Kill( GameObject root )
        {
            // Objects are marked destroyed without OnDisable or OnDestroy, which Unity calls.
            foreach( GameObject g in Tree( root ) )
            {
                s_scene.Remove( g );
                g.m_destroyed = true;
                g.m_components.ForEach( c => c.m_destroyed = true );
            }
        }
    }
}
