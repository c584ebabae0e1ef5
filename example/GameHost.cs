using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine host's side of a running game: frames, touches, UI button presses, stood-in physics
/// hits, focus changes and a look at any component's field. One typed command a line.
/// </summary>
public class GameHost
{
	public const float FRAME_TIME = 1.0f / 60.0f;

	private static readonly Assembly[] s_tScriptAssemblies =
	{
		typeof( TheLogic ).Assembly, typeof( UnityShared.Analytics.AnalyticsManager ).Assembly, typeof( GameObject ).Assembly
	};

	private static readonly Dictionary<string, string> s_tListForTag = new Dictionary<string, string>
	{
		{ "Donut", "donutList" }, { "Granny", "grannyList" }, { "Baddy", "baddyList" },
		{ "Caravan", "caravanList" }, { "Barrel", "barrelList" }
	};

	/// <summary>
	/// The save folder is persistentDataPath; dataPath is its Assets folder, which holds the folder
	/// the screenshot tool writes into.
	/// </summary>
	public static GameHost Launch( string i_sDataPath, int i_iSeed )
	{
		string dataPath = Path.GetFullPath( i_sDataPath );
		Directory.CreateDirectory( Path.Combine( dataPath, "Assets", "Textures", "CarIcons" ) );

		EngineHost.Reset();
		EngineHost.SetPaths( dataPath, Path.Combine( dataPath, "Assets" ) );
		EngineHost.SetIsEditor( false );
		EngineHost.SeedRandom( i_iSeed );

		GameScene.Build();
		EngineHost.LoadScene();
		EngineHost.Step( FRAME_TIME );

		return new GameHost();
	}

	/// <summary>
	/// Returns false on quit. A command that fails prints why and the game goes on.
	/// </summary>
	public bool Run( string i_sLine, TextWriter o_output )
	{
		string[] words = i_sLine.Split( new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
		if( words.Length == 0 || words[ 0 ].StartsWith( "#" ) )
		{
			return true;
		}

		try
		{
			switch( words[ 0 ] )
			{
				case "frames":
					RunFrames( int.Parse( words[ 1 ] ), false );
					break;
				case "hold":
					RunFrames( int.Parse( words[ 1 ] ), true );
					break;
				case "click":
					Click( words[ 1 ], words.Skip( 2 ).ToArray(), o_output );
					break;
				case "hit":
					Hit( words[ 1 ], words.Length < 3 || words[ 2 ] != "other" );
					break;
				case "pause":
					EngineHost.SendApplicationPause( true );
					break;
				case "resume":
					EngineHost.SendApplicationPause( false );
					break;
				case "show":
					o_output.WriteLine( words[ 1 ] + " = " + Describe( ReadMember( words[ 1 ] ) ) );
					break;
				case "quit":
					return false;
				default:
					o_output.WriteLine( "unknown command: " + words[ 0 ] );
					break;
			}
		}
		catch( Exception e )
		{
			Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			o_output.WriteLine( "error: " + i_sLine + ": " + cause.Message );
		}
		return true;
	}

	public void Quit()
	{
		EngineHost.SendApplicationQuit();
	}

	private void RunFrames( int i_iCount, bool i_bTouched )
	{
		EngineHost.SetMouseButton( i_bTouched );
		for( int i = 0; i < i_iCount; ++i )
		{
			EngineHost.Step( FRAME_TIME );
		}
	}

	/// <summary>
	/// A UI button: the public method of the scene's component, its arguments read as the
	/// parameters' types.
	/// </summary>
	private void Click( string i_sTarget, string[] i_tArgs, TextWriter o_output )
	{
		string[] parts = i_sTarget.Split( '.' );
		object component = FindComponent( parts[ 0 ] );
		MethodInfo method = component.GetType().GetMethods( BindingFlags.Public | BindingFlags.Instance )
			.First( m => m.Name == parts[ 1 ] && m.GetParameters().Length == i_tArgs.Length );

		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[ parameters.Length ];
		for( int i = 0; i < parameters.Length; ++i )
		{
			Type type = parameters[ i ].ParameterType;
			values[ i ] = type.IsEnum ? Enum.Parse( type, i_tArgs[ i ] ) : Convert.ChangeType( i_tArgs[ i ], type, CultureInfo.InvariantCulture );
		}

		method.Invoke( component, values );
	}

	/// <summary>
	/// Physics, stood in for: the live object of that tag nearest the car touches the car, or
	/// something else.
	/// </summary>
	private void Hit( string i_sTag, bool i_bByPlayer )
	{
		TheLogic logic = TheLogic.Instance;
		List<GameObject> live = (List<GameObject>)typeof( TheLogic ).GetField( s_tListForTag[ i_sTag ] ).GetValue( logic );
		Vector3 carPosition = logic.Ball.transform.position;

		GameObject nearest = live.Where( o => o != null )
			.OrderBy( o => Vector3.Distance( o.transform.position, carPosition ) )
			.FirstOrDefault();
		if( nearest == null )
		{
			throw new InvalidOperationException( "no live " + i_sTag );
		}
		logic.CollideWith( nearest, i_bByPlayer );
	}

	/// <summary>
	/// Component.member, or Component.member.member for a member of what the first one holds.
	/// </summary>
	public object ReadMember( string i_sPath )
	{
		string[] parts = i_sPath.Split( '.' );
		object value = FindComponent( parts[ 0 ] );
		for( int i = 1; i < parts.Length; ++i )
		{
			Type type = value.GetType();
			FieldInfo field = type.GetField( parts[ i ], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static );
			value = field != null ? field.GetValue( value )
				: type.GetProperty( parts[ i ], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static ).GetValue( value );
		}
		return value;
	}

	private static object FindComponent( string i_sTypeName )
	{
		Type type = s_tScriptAssemblies.SelectMany( a => a.GetTypes() ).First( t => t.Name == i_sTypeName );
		if( !typeof( Component ).IsAssignableFrom( type ) )
		{
			// A plain singleton such as SaveData.
			return type.GetProperty( "Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy ).GetValue( null );
		}

		object found = typeof( UnityEngine.Object ).GetMethods().First( m => m.Name == "FindObjectOfType" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0 )
			.MakeGenericMethod( type ).Invoke( null, null );
		if( found == null || found.Equals( null ) )
		{
			throw new InvalidOperationException( "no " + i_sTypeName + " in the scene" );
		}
		return found;
	}

	private static string Describe( object i_value )
	{
		if( i_value == null || ( i_value is UnityEngine.Object && i_value.Equals( null ) ) )
		{
			return "null";
		}
		if( i_value is UnityEngine.Object )
		{
			return ( (UnityEngine.Object)i_value ).name;
		}
		if( i_value is IEnumerable && !( i_value is string ) )
		{
			return "[" + string.Join( ", ", ( (IEnumerable)i_value ).Cast<object>().Select( Describe ) ) + "]";
		}
		return Convert.ToString( i_value, CultureInfo.InvariantCulture );
	}
}
