/*
 * Declares the read-only header list, value table and dataset, the same three results the
 * finished-event arguments carry.
 */
using System;
using System.Collections;
using Torvavel.Solar.DatCom.Converter.Common;

namespace Torvavel.Solar.DatCom.Converter
{
	/// <summary>
	/// Summary description for IConverter.
	/// </summary>
	internal interface IConverter
	{
		ArrayList Header
		{
			get;
		}

		Hashtable Values
		{
			get;
		}

		LogFileDataset ValuesDataset
		{
			get;
		}
	}
}
