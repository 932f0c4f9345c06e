/*
 * Every property returns the same kind of image: a new 32-by-32 bitmap cleared to transparent,
 * built by the single helper below. The names differ, but the pixels do not, so choosing one
 * property over another changes nothing on screen. Each read allocates its own Bitmap, which holds
 * unmanaged GDI+ memory until it is disposed or finalized. The caller owns the returned object and
 * may dispose it without affecting any other caller.
 */
using System.Drawing;

namespace Torvavel.Solar.DatCom.SolarAccess.Properties
{
	/// <summary>
	/// The images the forms name. The first commit holds none of the artwork, so every image is a
	/// blank placeholder of the toolbar buttons' size (transparent); like a resource lookup, each
	/// call returns a new Bitmap.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// Every property uses this size, so changing the two constants resizes all images at once;
		/// at 32 by 32, each bitmap holds 1024 pixels.
		/// </summary>
		private const int PlaceholderWidth = 32;
		private const int PlaceholderHeight = 32;

		/// <summary>
		/// The Bitmap(int, int) constructor creates a 32-bit ARGB bitmap, so the alpha channel
		/// exists and the transparent fill below really yields fully see-through pixels.
		/// </summary>
		private static Bitmap Placeholder()
		{
			Bitmap image = new Bitmap(PlaceholderWidth, PlaceholderHeight);
			// The Graphics is disposed before the bitmap is returned, so no drawing surface stays
			// attached to it; the bitmap itself is not disposed here, because the caller receives
			// it.
			using (Graphics g = Graphics.FromImage(image))
			{
				// Every pixel is set explicitly to alpha 0, so the result does not depend on the
				// initial content of the new bitmap's memory.
				g.Clear(Color.Transparent);
			}
			return image;
		}

		/// <summary>
		/// Two reads of the same property give two distinct objects, so comparing them by reference
		/// yields false. A form that reads a property inside a paint or refresh handler allocates a
		/// new bitmap on every pass.
		/// </summary>
		internal static Bitmap CO2
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Datenpunkte_hinzufügen
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Diagramm_hinzufügen
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Drucken_new
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Edit
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Energie
		{
			get { return Placeholder(); }
		}

		/// <summary>
		/// Like every other property, this one takes no argument and keeps no cache, so its result
		/// is the same whenever and wherever it is read.
		/// </summary>
		internal static Bitmap IG500
		{
			get { return Placeholder(); }
		}

		internal static Bitmap IG_Plu
		{
			get { return Placeholder(); }
		}

		internal static Bitmap IG_US
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Kurve_hinzufügen
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Module1
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Moduleinstrahlung
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Normierung
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Normierung_new
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Public_Display_GB
		{
			get { return Placeholder(); }
		}

		internal static Bitmap SolarWeb
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Texteditor
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Thermometer
		{
			get { return Placeholder(); }
		}

		internal static Bitmap WR_hinzufügen
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Wechselrichter
		{
			get { return Placeholder(); }
		}

		internal static Bitmap Zähler_klein_neu
		{
			get { return Placeholder(); }
		}

		/// <summary>
		/// The administration family comes in seven two-letter codes, each with off, off_hover and
		/// on. Because all three return identical pixels, switching a button between them on hover
		/// or selection shows no visible change.
		/// </summary>
		internal static Bitmap administration_cs_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_cs_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_cs_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_de_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_de_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_de_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_en_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_en_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_en_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_es_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_es_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_es_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_fr_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_fr_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_fr_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_it_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_it_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_it_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_ko_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_ko_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap administration_ko_on
		{
			get { return Placeholder(); }
		}

		/// <summary>
		/// The anlagen family follows the same code and state pattern as the administration family
		/// above.
		/// </summary>
		internal static Bitmap anlagen_cs_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_cs_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_cs_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_de_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_de_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_de_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_en_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_en_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_en_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_es_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_es_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_es_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_fr_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_fr_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_fr_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_it_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_it_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_it_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_ko_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_ko_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap anlagen_ko_on
		{
			get { return Placeholder(); }
		}

		/// <summary>
		/// Each image is created in memory with a single frame, so a control showing it has nothing
		/// to step through.
		/// </summary>
		internal static Bitmap datenspeicher_anime
		{
			get { return Placeholder(); }
		}

		internal static Bitmap datentransfer_anime
		{
			get { return Placeholder(); }
		}

		internal static Bitmap download
		{
			get { return Placeholder(); }
		}

		internal static Bitmap drucker
		{
			get { return Placeholder(); }
		}

		internal static Bitmap ertrag
		{
			get { return Placeholder(); }
		}

		/// <summary>
		/// The park properties follow the same pattern of two-letter code and state.
		/// </summary>
		internal static Bitmap park_cs_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_cs_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_cs_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_de_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_de_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_en_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_en_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_en_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_es_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_es_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_es_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_fr_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_fr_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_fr_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_it_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_it_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_it_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_ko_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_ko_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap park_ko_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap pq_de_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap skalierung
		{
			get { return Placeholder(); }
		}

		internal static Bitmap skalierung_new
		{
			get { return Placeholder(); }
		}

		/// <summary>
		/// The start family repeats the seven codes with off, off_hover and on, and again yields
		/// identical images for every combination.
		/// </summary>
		internal static Bitmap start_cs_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_cs_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_cs_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_de_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_de_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_de_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_en_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_en_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_en_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_es_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_es_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_es_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_fr_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_fr_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_fr_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_it_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_it_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_it_on
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_ko_off
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_ko_off_hover
		{
			get { return Placeholder(); }
		}

		internal static Bitmap start_ko_on
		{
			get { return Placeholder(); }
		}
	}
}
