/*
 * Dual COM interface carrying a user's account and preference fields as properties, each pinned to
 * a fixed dispatch ID from 1 to 10.
 */
using System;
using System.Runtime.InteropServices;


namespace GraceNote
{
	/// <summary>
	/// Summary description for ICddbUserInfo.
	/// </summary>
	[Guid("16E3D1CC-FB21-43F1-97DB-B6F23B92E748")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
	public interface ICddbUserInfo
	{
		/// <summary>
		/// Late-bound callers reach members by these numbers, so changing one breaks them.
		/// </summary>
		[DispId(1)]
		string EmailAddress
		{
			get;
			set;
		}
		[DispId(2)]
		string UserHandle
		{
			get;
			set;
		}
		[DispId(3)]
		string Password
		{
			get;
			set;
		}
		[DispId(4)]
		string PasswordHint
		{
			get;
			set;
		}
		[DispId(5)]
		string RegionId
		{
			get;
			set;
		}
		[DispId(6)]
		string PostalCode
		{
			get;
			set;
		}
		[DispId(7)]
		string Age
		{
			get;
			set;
		}
		[DispId(8)]
		string Sex
		{
			get;
			set;
		}
		/// <summary>
		/// AllowEmail and AllowStats take a number, not a bool.
		/// </summary>
		[DispId(9)]
		int AllowEmail
		{
			get;
			set;
		}
		[DispId(10)]
		int AllowStats
		{
			get;
			set;
		}
	}
}
