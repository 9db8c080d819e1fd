/*
 * Copies a Unity AudioClip's samples into the save. Write emits a field-count byte, then name,
 * sample count, channel count and frequency through the raw BinaryWriter, then the sample array.
 * Read walks the fields by position and builds the clip only at the fifth field.
 */
using System.ComponentModel;
using UnityEngine;

/// <summary>
/// Special type serializer for AudioClips
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base( typeof( AudioClip ) )
	{
		key = 25;
	}

	public override void Write( object data, ES2Writer writer )
	{
		AudioClip audioClip = (AudioClip)data;

		// 1 byte for the number of AudioClip fields
		writer.writer.Write( (byte)5 );

		// Audio length ( length in float samples )
		float[] samples = new float[audioClip.samples * audioClip.channels];
		audioClip.GetData( samples, 0 );

		// Write AudioClip fields
		writer.writer.Write( audioClip.name );
		writer.writer.Write( audioClip.samples );
		writer.writer.Write( audioClip.channels );
		writer.writer.Write( audioClip.frequency );

		// Audio data
		writer.Write<float>( samples );
	}

	public override object Read( ES2Reader reader )
	{
		AudioClip audioClip = null;

		// Load AudioClip fields
		string name = string.Empty;
		int numSamples = 0, numChannels = 0, frequency = 0;

		// Read fields
		int fields = reader.reader.ReadByte();
		// With a count below 5 the clip is never created and null is returned. With a count above
		// 5, n reaches 5 and the default branch returns at once.
		for( int n = 0; n < fields; n++ )
		{
			switch( n )
			{
			case 0:
				name = reader.reader.ReadString();
				break;

			case 1:
				numSamples = reader.reader.ReadInt32();
				break;

			case 2:
				numChannels = reader.reader.ReadInt32();
				break;

			case 3:
				frequency = reader.reader.ReadInt32();
				break;

			case 4:
				audioClip = AudioClip.Create( name, numSamples, numChannels, frequency, false );
				audioClip.SetData( reader.ReadArray<float>(new ES2_float()), 0 );
				break;

			default:
				return audioClip;
			}
		}

		return audioClip;
	}
}
