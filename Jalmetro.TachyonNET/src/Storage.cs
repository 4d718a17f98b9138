using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TAPICall_t = System.UInt64;
using UnityEngine;

namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// 	This module supports storing and retrieving data from a Tachyon Server.
	///		The data can be associated with a user and/or a match (unique id for each game of a game session).
	///		Data that is temporal or associated with a specific match should reference that match when uploading.
	///		Data that is user specific or has no temporal association should only reference that user when uploading.
	/// </summary>
	public static class Storage
	{
		#region Enums

		/// <summary>
		/// 	An Enum identifying the type of a storage record.
		///		This can be used to specify the type of data to retrieve from the server,
		///		or the type that a file uploaded as.
		/// </summary>
		public enum StorageType
		{
			/// <summary>
			/// 	Unspecified.  This helps Tachyon to handle the file type specified in the files extension
			/// </summary>
			Unknown,
			
			/// <summary>
			/// 	Any general binary data.
			/// </summary>
			Blob,
			
			/// <summary>
			/// 	Screenshots captured in game.
			/// </summary>
			Screenshot,
			
			/// <summary>
			/// 	Associated crash dumps.
			/// </summary>
			CrashDump,
			
			/// <summary>
			/// 	Analytics and other metrics.
			/// </summary>
			Analytics,
			
			/// <summary>
			/// 	Extended match report.
			/// </summary>
			ExtendedMatchReport,
			
			/// <summary>
			/// 	Replay file.
			/// </summary>
			Replay,
			
			/// <summary>
			/// 	Only used in ListStorageContents when you want to query any types
			/// </summary>
			Any = -1
		}
		
		/// <summary>
		/// 	Enum describing the behavior when uploading a file with a name that already exists on the server.
		/// </summary>
		public enum OnExistsOption
		{
			/// <summary>
			/// 	Append a timestamp to the end of the name.
			/// </summary>
			Append,
			
			/// <summary>
			/// 	Overwite the existing file.
			/// </summary>
			Overwrite,
			
			/// <summary>
			/// 	Fail on this upload, leaving the existing files untouched.
			/// </summary>
			Fail,
		}
		#endregion
		
		#region Native In Structs
		
		/// <summary>
		/// 	Struct containing the details of a piece of user data to store on the server.  This struct is
		///		almost identical to the #StorageUploadInfo_Internal_t, except the name is marshalled automatically
		///		as UTF8, the type is struct and not IntPtr, and a boolean is provided to specify if it's ok to delete the
		///		file from storage on upload.  This will actually still cache the file locally for performance, but
		///		allows the game to clean it up or use it temporarily.
		/// </summary>
		public class StorageUploadInfo
		{
			/// <summary>
			/// OnExists and DeleteOnUpload keep their defaults, Append (0) and false.
			/// </summary>
			public StorageUploadInfo ()
			{
				// Default to an invalid MatchId
				MatchId = Guid.Empty;
				
				// Default to Blob.
				Type = StorageType.Blob;
			}

			/// <summary>
			/// 	The matchId that this upload is associated with.  Should be
			///		set to Guid.Empty to cause this to be associated with
			///		only the user for which you're sending this call.  Meaning that
			///		this upload isn't specific to a match, but to the user instead.
			/// </summary>
			public Guid MatchId
			{
				get;
				set;
			}

			/// <summary>
			/// 	Name of the resource to store.  Note that there are no guarantees of uniqueness of name,
			///		so it's possible for two uploads to occur with the same name.  A common usage would be
			///		to name a match screenshot "match_screenshot" and do an upload at the end of every match.
			///		
			///		There's no distinction between files between the same user, so you could upload the same
			///		filename for different users and nothing bad would happen.  Though there would be a high
			///		probability of overwriting the existing file, so be mindful of that if you're doing
			///		that kind of thing.
			/// </summary>
			public string Name
			{
				get;
				set;
			}

			/// <summary>
			/// 	Type of object being uploaded.
			/// </summary>
			public StorageType Type
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	On exists behavior.  This describes what happens when an incoming file exists
			///		on the server with the same MatchId and name combo.  The name being passed
			///		in to this upload.
			/// </summary>
			public OnExistsOption OnExists
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	Buffer to upload.  May be null, if null the file data will be loaded from disk.
			/// </summary>
			public byte[] Buffer
			{
				get; set;
			}

			/// <summary>
			/// 	Filename of the data to upload.  Specify this and not the buffer if you
			///		want the plugin to go get the file off disk and upload it.  The plugin
			///		will hold a copy of the file if it was uploaded off disk and will declare
			///		even if the file is physically removed from the disk.  This is useful
			///		for reducing File I/O.
			///		
			///		Only specify either a buffer or a file to upload, don't do both, as it's undefined
			///		what happens in that branch.
			/// </summary>
			public string File
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	If true, will delete the file after uploaded, if the backup was
			///		successful.  Useful for reducing disk space on the client machines.
			///		
			///		If this is false, and this is off disk, like what every documentation says,
			///		you're responsible for deleting the file off the disk should it become outdated.
			///		The plugin will still maintain a copy of the file, until the upload is complete and
			///		then it can get rid of it.
			/// </summary>
			public bool DeleteOnUpload
			{
				get;
				set;
			}
		}
		
		#endregion
		
		#region Native Out Structs
		
		/// <summary>
		/// 	Structure containing the results from an uploadstorage call.  Sent as a response to #UploadStorage
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack=8)]
		[CallbackIdentityAttribute(212)]
		public struct UploadStorageResponse_t
		{
			public UInt32 size;
			public UInt32 type;
			
			/// <summary>
			/// 	The call handle that triggered this message.
			/// </summary>
			public TAPICall_t call;
			
			public TResult result;
			public UInt32 attachmentHandle;
			
			/// <summary>
			/// SizeConst must stay 16, the byte length a Guid is built from.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			private byte[] _storageId;
			
			/// <summary>
			/// 	Id for the file uploaded that can be used to pass to DownloadStorage later.
			/// </summary>
			public Guid storageId
			{
				// Works only on a struct filled by marshalling. On a default-constructed struct
				// _storageId is null and new Guid throws ArgumentNullException.
				get { return new Guid(_storageId); }
			}
		}
		
		#endregion

		/// <summary>
		/// 	Upload a storage object to the stps server.
		/// </summary>
		/// 
		///
		/// <returns>
		/// 	A handle to the API call associated with the work.  This is used to correlate the result
		///		in the next step.  A #UploadStorageResponse_t will be sent when the work is complete.
		/// </returns>
		public static TachyonAPICall_t UploadStorage( StorageUploadInfo info )
		{
			// Runs before the try block, so nothing has been pinned or allocated yet if it throws.
			NativeInterop.TestIfPlatformSupported();

			// Create the internal structure
			NativeInterop.StorageUploadInfo_Internal_t infoInternal = new NativeInterop.StorageUploadInfo_Internal_t();
			// Un-managed setup
			ICustomMarshaler buffMarshal = UTF8StringMarshaler.GetInstance(string.Empty) ;
			
			// Nullable so the finally block frees only the handles that were really allocated.
			// Each pin must outlive the native call, which is why they are released in finally and
			// not right after their pointers are taken.
			GCHandle? bytes = null;
			GCHandle? bufGCPin = null;
			
			try
			{
				// Records the marshalled byte size of this struct. It is computed on the struct
				// itself before any field is filled, since the size does not depend on the field
				// values.
				infoInternal.size = (uint)Marshal.SizeOf(infoInternal);

				// Guid.Empty is sent as a null pointer, meaning the upload is tied to the user
				// only. Otherwise the 16 Guid bytes are pinned so the address stays fixed while
				// the native side reads them. That address is valid only until UploadStorage
				// returns, because the finally block unpins it.
				if (info.MatchId != Guid.Empty)
				{
					Guid guid = info.MatchId;
					bytes = GCHandle.Alloc( guid.ToByteArray(), GCHandleType.Pinned);
					infoInternal.matchId = bytes.Value.AddrOfPinnedObject();
				}
				else
				{
					infoInternal.matchId = IntPtr.Zero;
				}

				// Marshal the name manually.
				infoInternal.name = buffMarshal.MarshalManagedToNative(info.Name);
				// Enums are passed through unchanged, so their numeric values must match the
				// native side. OnExists is Append unless set, since Append is member 0.
				infoInternal.type = info.Type;
				infoInternal.onExists = info.OnExists;
				
				// Pin down the buffer
				if (info.Buffer != null)
				{
					// The caller's array is pinned in place, not copied, so it must not be changed
					// during the call. Its length goes out as UInt64. A null Buffer sends a null
					// pointer with length 0, which leaves File as the data source.
					bufGCPin = GCHandle.Alloc(info.Buffer, GCHandleType.Pinned);
					infoInternal.buffer = bufGCPin.Value.AddrOfPinnedObject();
					infoInternal.bufferLength = (UInt64) info.Buffer.Length;
				}
				else
				{
					infoInternal.buffer = IntPtr.Zero;
					infoInternal.bufferLength = 0;
				}
				
				// Marshal the file manually.
				infoInternal.file = buffMarshal.MarshalManagedToNative(info.File);
				infoInternal.deleteOnUpload = info.DeleteOnUpload;

				// Every pointer in infoInternal is valid only for this call. The finally block
				// runs after the native call returns and releases the pins and the native strings.
				return (TachyonAPICall_t)NativeInterop.UploadStorage( ref infoInternal );
			}
			finally 
			{
				// fixup some un-managed stuff
				if(bytes.HasValue)
				{
					// Clearing the nullable after Free keeps the handle from being freed a second
					// time.
					bytes.Value.Free();
					bytes = null;
				}
				
				// fixup some un-managed stuff
				if(bufGCPin.HasValue)
				{
					bufGCPin.Value.Free();
					bufGCPin = null;
				}
				
				// Free the strings
				buffMarshal.CleanUpNativeData(infoInternal.name);
				buffMarshal.CleanUpNativeData(infoInternal.file);
			}

		}
		#region Replay Related APIs
		
		/// <summary>
		/// 	Structure describing what to download from the server.  Sent to the #DownloadStorage call.
		/// </summary>
		public class StorageDownloadInfo
		{
			/// <summary>
			/// Empty Guids and PersonaID_t.Invalid are later sent as null pointers. These defaults
			/// therefore mean no match, persona or storage id is given.
			/// </summary>
			public StorageDownloadInfo()
			{
				// Default to an invalid matchId
				MatchId = Guid.Empty;
				
				// Default to an invalid PersonaID_t for the this.
				PersonaId = PersonaID_t.Invalid;
				
				// Default to an invalid guid
				StorageId = Guid.Empty;
				
				// Default to a null string
				Name = null;
				
				// Retrieving all types
				Type = StorageType.Any;
				
				// Don't return in memory, don't fill in storageBuffer, it just eats CPU and MEM
				ReturnStorageInMemory = false;
			}
			
			/// <summary>
			/// 	The matchId that this upload is associated with.  Should be
			///		set to Guid.Empty to cause this to be associated with
			///		only the user for which you're sending this call.  Meaning that
			///		this upload isn't specific to a match, but to the user instead.
			/// </summary>
			public Guid MatchId
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	Persona to retrieve the file for if extending off of
			/// </summary>
			public PersonaID_t PersonaId
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	Id of the storage to retrieve. To be used along with any of the other fields
			/// </summary>
			public Guid StorageId
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	The name of the file to retrieve.  If bStorageIdValid is set to 0, then the
			///		Name if the Id will be used, since there might be multiple files with the
			///		same name.  If bStorageIdValid is set to 1, then the storage Id will be used.
			/// 
			///		If NULL is specified with bStorageIdValid set to 0, then we fallback to the
			///		last file updated for this User.
			/// </summary>
			public string Name
			{
				get;
				set;
			}

			/// <summary>
			/// 	Type of object being downloaded, Types of Unknown will go off of the file
			///		extension, this is used to make it harder to change the content.
			/// </summary>
			public StorageType Type
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	If set to true, fills in the dataBuffer and storageBuffer members
			///		of the DownloadStorageResponse_t.  WARNING: This can be intensive
			///		to the network, and intensive on local CPU and local memory.  Use
			///		this flag at your own risk.
			///		
			///		This flag exists because the I/O performed by Tachyon.dll and Tachyond isn't
			///		throttled in any manner.
			/// </summary>
			public bool ReturnStorageInMemory
			{
				get;
				set;
			}
			
		}
		
		/// <summary>
		/// 	Structure getting sent as a response from #DownloadStorage call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=8)]
		[CallbackIdentityAttribute(213)]
		public struct DownloadStorageResponse_t
		{
			public UInt32 size;
			public UInt32 type;
			public TAPICall_t call;
			
			/// <summary>
			/// 	Flag indicating the result of the call.
			/// </summary>
			public TResult result;
			
			/// <summary>
			/// 	Id to attach to the next attempt to retrieve a download mode message.
			///		0 if the data can be found in the data buffer
			///		0 if no data can be found on the server;
			///		non-zero if the data was found and is on disk.
			///		If the attachment is properly detached the memory will be freed from this          
			///		message and the attachment will be deleted
			/// </summary>
			public UInt32 attachmentHandle;
			
			/// <summary>
			/// 	Points to the offset to location of the data file if the file will be downloaded
			/// </summary>
			private UInt16 _dataFile;
			
			/// <summary>
			/// 	Points to the offset to location of the file name
			/// </summary>
			private UInt16 _name;
			
			
			/// <summary>
			/// 	The storage type for this file.  Useful when wanting to download any types.
			/// </summary>
			public StorageType storageType;
			
			/// <summary>
			/// 	Match id for this file, may not match the one sent in,
			///		if FilterOffset was sent in the request
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			private byte[] _matchId;
			
			
			/// <summary>
			/// 	Persona id for this file
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			private byte[] _personaId;
			
			/// <summary>
			/// 	Id of the file, can be used to download it
			///		from the server again
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			private byte[] _storageId;
			
			
			/// <summary>
			/// 	All the strings for this response in UTF8 format, use the offset values in these structures
			///		to retrieve the strings.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=2048)]
			private byte[] _strings;
			
			/// <summary>
			/// 	Name of the storage location where the file is stored. Note that
			///		this can be NULL if you specify that you only want to get the file
			///		in memory with a call parameter.  This is a UTF8 encoded string.
			/// </summary>
			public string dataFile {
				// _dataFile and _name are byte offsets into the 2048-byte _strings block, not
				// pointers. Each string is decoded on every property read.
				get { return InteropHelper.ConvertUTF8FromArray(_strings, _dataFile); }
			}
			
			/// <summary>
			/// 	Name of the file without the directory.  If for some reason the
			///		name is longer than #MAX_TACHYON_STORAGE_FILENAME, this will
			///		be null.  If there was no file name specified, and we fell back
			///		to the last modified file, this will be the new filename.
			///		This is a UTF8 encoded string.
			/// </summary>
			public string name {
				get { return InteropHelper.ConvertUTF8FromArray(_strings, _name); }
			}
			
			public Guid matchId {
				get { return new Guid(_matchId); }
			}
			
			/// <summary>
			/// Built from the 16 raw bytes on every read, like matchId and storageId.
			/// </summary>
			public PersonaID_t personaId {
				get { return new PersonaID_t(_personaId); }
			}
			
			public Guid storageId {
				get { return new Guid(_storageId); }
			}
		}
		
		#endregion
		
		/// <summary>
		/// 	List for searching for storage arrangement.
		/// </summary>
		public class StorageFilters
		{
			/// <summary>
			/// Count defaults to 30, the fixed length of the items array in one list response. The
			/// default time range is sent as 0 for both bounds.
			/// </summary>
			public StorageFilters()
			{
				// Default to an invalid matchId
				MatchId = Guid.Empty;
				
				// Default to an invalid PersonaID_t for the this.
				PersonaId = PersonaID_t.Invalid;
				
				// Default to a null string
				Name = null;
				
				// Retrieving all types
				Type = StorageType.Any;
				
				// Default to the lowest possible date and we'll sort without it
				StartTime = DateTime.MinValue;
				
				// Default to the highest possible date and we'll sort without it
				EndTime = DateTime.MaxValue;
				
				// Default the filter to 0, to return the most recent files
				Offset = 0;
				
				// Default to 30 which is good for our initial page system
				Count = 30;
			}
			
			/// <summary>
			/// 	The matchId that this upload is associated with.  Should be
			///		set to Guid.Empty to cause this to be associated with
			///		only the user for which you're sending this call.  Meaning that
			///		this upload isn't specific to a match, but to the user instead.
			/// </summary>
			public Guid MatchId
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	Persona to retrieve the file for if extending off of
			/// </summary>
			public PersonaID_t PersonaId
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	The name of the file to retrieve.  If bStorageIdValid is set to 0, then the
			///		Name if the Id will be used, since there might be multiple files with the
			///		same name.  If bStorageIdValid is set to 1, then the storage Id will be used.
			/// 
			///		If NULL is specified with bStorageIdValid set to 0, then we fallback to the
			///		last file updated for this User.
			/// </summary>
			public string Name
			{
				get;
				set;
			}
			
			/// <summary>
			/// 	Type of object we are filtering by, or Any
			/// </summary>
			public StorageType Type
			{
				get;
				set;
			}

			/// <summary>
			/// 	Start time of the files to look at
			/// </summary>
			public DateTime StartTime
			{
				get;
				set;
			}

			/// <summary>
			/// 	End time of the files to look at
			/// </summary>
			public DateTime EndTime
			{
				get;
				set;
			}

			/// <summary>
			///		This is used with paging to set the number of items you want to page by.
			///		Packs 4,294,967,295 max in the result set
			/// </summary>
			public UInt32 Offset
			{
				get;
				set;
			}
			
			/// <summary>
			///		This is the total number of items to return from
			///		the following Offset ( from a page call, subset
			///		of the entire global set )
			///		Packs 4,294,967,295 max in the result set
			/// </summary>
			public UInt32 Count
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// 	Structure getting sent as a response from #ListStorageContents call.
		/// </summary>
		public class ListStorageResponse_t : ICallWraper<Internal.ListStorageResponse_Internal_t>
		{
			/// <summary>
			/// The native struct is a value type, so this field holds the wrapper's own copy,
			/// arrays included by reference.
			/// </summary>
			private Internal.ListStorageResponse_Internal_t wrapee;
			private IList<Item> _items;

			internal ListStorageResponse_t (Internal.ListStorageResponse_Internal_t wrapee)
			{
				Wrap(wrapee);
			}
			
			/// <summary>
			/// Until Wrap is called, wrapee is all defaults: itemCount is 0, so Items is an empty
			/// list.
			/// </summary>
			public ListStorageResponse_t ()
			{
			}
			
			public void Wrap (Internal.ListStorageResponse_Internal_t wrapee)
			{
				// Items already handed out read through this field on every access, so they see
				// the struct set here. The cached Items list is not rebuilt.
				this.wrapee = wrapee;
			}
			
			/// <summary>
			/// 	Flag indicating the success of the call.
			/// </summary>
			public TResult Result
			{
				get
				{
					return wrapee.result;
				}
			}
			
			/// <summary>
			///		This is the total number items returned via the paging mechanism, which is how
			///		it was able to distinguish how many items without packing more data into this
			///		message.
			/// </summary>
			public UInt32 TotalCount
			{
				get
				{
					return wrapee.totalCount;
				}
			}

			public IList<Item> Items
			{
				get
				{
					// The list is built once, on first read, from itemCount of the struct wrapped
					// at that moment.
					if (this._items == null)
					{
						List<Item> items = new List<Item>();
						// Add the items from the structure
						for (int i = 0 ; i < wrapee.itemCount ; i++)
						{
							items.Add(new Item(this, i));
						}
						
						this._items = items;
					}
	            
	            	return _items;
				}
			}

			/// <summary>
			/// 	A single stored file returned in the listing
			/// </summary>
			public class Item
			{
				private ListStorageResponse_t _msg;
				private int _idx;
					
				/// <summary>
				/// Stores the parent and an index, not a copy. Every property reads the parent's
				/// wrapped struct at call time.
				/// </summary>
				internal Item (ListStorageResponse_t msg, Int32 idx)
				{
					_msg = msg;
					_idx = idx;
				}
				
				public Guid MatchId
				{
					get
					{
						return new Guid(_msg.wrapee.items[_idx].matchId);
					}
				}
				
				public PersonaID_t PersonaId
				{
					get
					{
						return new PersonaID_t(_msg.wrapee.items[_idx].personaId);
					}
				}
				
				public Guid StorageId
				{
					get
					{
						return new Guid(_msg.wrapee.items[_idx].storageId);
					}
				}
				
				public DateTime CreateDate
				{
					get
					{
						// createTime is treated as whole seconds since 1970-01-01 UTC, and the
						// result is a UTC DateTime. For example, 946684800 gives 2000-01-01
						// 00:00:00 UTC.
						return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
							.AddSeconds(_msg.wrapee.items[_idx].createTime);
					}
				}
				
				public StorageType StorageType
				{
					get
					{
						return _msg.wrapee.items[_idx].type;
					}
				}
				
				public string Name
				{
					get
					{
						// The item's name field is a byte offset into the shared 1984-byte strings
						// block of the same message.
						return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.items[_idx].name);
					}
				}
			}
		}
		
		#region Internal Native Strucs
		
		/// <summary>
		/// Raw layouts as marshalled from the native side. Field order, Pack=8 and every SizeConst
		/// must match it exactly.
		/// </summary>
		public static class Internal
		{
			/// <summary>
			///		Struct returned from #ListStorageContents call
			///		and sent as a response to the user, the response contains
			///		a set of results, along with paging data, if the response
			///		found a page size larger than the current maximum response sizes.
			/// </summary>
			// Possible Errors:
			//		TResult EResultOK
			//		TResult EResultNoCallbacksRegistered
			//		TResult EResultFail
			//		TResult EResultNotLoggedIn
			//		TResult EResultOutOfMemory
			//		TResult EResultResultNotFound
			//		TResult EResultUserNotMemberOfMatch
			//		TResult EResultUnauthorizedCaller
			[StructLayout(LayoutKind.Sequential,Pack=8)]
			[CallbackIdentityAttribute(214)]
			public struct ListStorageResponse_Internal_t
			{
				public UInt32 size;
				public UInt32 type;
				public TAPICall_t call;
				
				/// <summary>
				/// 	Flag indicating the result of the call.
				/// </summary>
				public TResult result;
				
				/// <summary>
				/// 	This is an attachment handle, and acts as the memory management for the data.
				/// </summary>
				public UInt32 attachmentHandle;
				
				/// <summary>
				///		Total number of items to wait to receive
				/// </summary>
				public UInt32 totalCount;
				/// <summary>
				/// Entries filled in this message, as opposed to totalCount. If it is 0, the items
				/// data is not valid.
				/// </summary>
				public UInt32 itemCount;
				
				/// <summary>
				/// 	The array of items returns in this message.  Note that this is a fixed size array of 30
				///		to keep the amount of data passed in each message consistent, and also to allow the 
				///		nicer array usage.
				///		
				///		If itemCount is 0, the data is invalid.
				///		If itemCount says, 30 entries, but the strings are created at a limited number of strings,
				///		then you won't have a perfect page.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValArray, SizeConst=30)]
				public Item[] items;

				/// <summary>
				/// 	An array of strings.  Note that this is fixed to 1984 bytes.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValArray, SizeConst=1984)]
				public byte[] strings;
				
				/// <summary>
				/// Each entry holds three 16-byte ids, a seconds timestamp, a type and a UInt16
				/// offset into strings.
				/// </summary>
				[StructLayout(LayoutKind.Sequential,Pack=8)]
				public struct Item
				{
					[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
					public byte[] matchId;
					
					[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
					public byte[] personaId;
					
					[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
					public byte[] storageId;
					
					/// <summary>
					/// 	The server time creating, from the server's epoch
					/// </summary>
					public UInt64 createTime;
					public StorageType type;
					
					/// <summary>
					/// 	Offset to the name of the file
					/// </summary>
					public UInt16 name;
				}
			}
		}
		#endregion
		
		/// <summary>
		/// 	This method makes a network call to retrieve a Storage object stored on the Tachyon Server, as found
		/// 	through searching using the RetrieveReplayList() method or by knowing the StorageId.
		/// </summary>
		// 
		/// <returns>
		/// 	A handle to the API call associated with the work.  This is used to correlate the result
		///		in the next step.  A #DownloadStorageResponse_t will be sent when the work is complete.
		/// </returns>
		public static TachyonAPICall_t DownloadStorage( StorageDownloadInfo info )
		{
			NativeInterop.TestIfPlatformSupported();
			
			NativeInterop.StorageDownloadInfo_Internal_t infoInternal = new NativeInterop.StorageDownloadInfo_Internal_t();
			// Create the internal structure
			// Un-managed setup
			ICustomMarshaler buffMarshal = UTF8StringMarshaler.GetInstance(string.Empty);
			
			// One pin each for matchId, personaId and storageId. A field left at its default gets
			// no pin and goes out as a null pointer.
			GCHandle? bytes = null;
			GCHandle? pbytes = null;
			GCHandle? sbytes = null;
			try
			{
				infoInternal.size = (uint)Marshal.SizeOf(infoInternal);
				

				if (info.MatchId != Guid.Empty)
				{
					Guid guid = info.MatchId;
					bytes = GCHandle.Alloc( guid.ToByteArray(), GCHandleType.Pinned);
					infoInternal.matchId = bytes.Value.AddrOfPinnedObject();
				}
				else
				{
					infoInternal.matchId = IntPtr.Zero;
				}
				
				// PersonaID_t.Invalid means no persona is given and is sent as a null pointer.
				if (info.PersonaId != PersonaID_t.Invalid)
				{
					PersonaID_t persona = info.PersonaId;
					pbytes = GCHandle.Alloc(persona.ToByteArray(), GCHandleType.Pinned);
					infoInternal.personaId = pbytes.Value.AddrOfPinnedObject();
				}
				else
				{
					infoInternal.personaId = IntPtr.Zero;
				}
				
				// Guid.Empty sends no storage id. The lookup then rests on the other fields, such
				// as Name and Type.
				if (info.StorageId != Guid.Empty)
				{
					Guid guid = info.StorageId;
					sbytes = GCHandle.Alloc( guid.ToByteArray(), GCHandleType.Pinned);
					infoInternal.storageId = sbytes.Value.AddrOfPinnedObject();
				}
				else
				{
					infoInternal.storageId = IntPtr.Zero;
				}

				// Marshal the name manually.
				infoInternal.name = buffMarshal.MarshalManagedToNative(info.Name);
				infoInternal.type = info.Type;
				// Only the flag is sent. With false, the response carries no in-memory copy of the
				// data.
				infoInternal.returnStorageInMemory = info.ReturnStorageInMemory;

				// The pinned ids and the native name are valid only for this call and are released
				// in finally.
				return (TachyonAPICall_t)NativeInterop.DownloadStorage( ref infoInternal );
			}
			finally 
			{
				// fixup some un-managed stuff
				if(bytes.HasValue)
				{
					bytes.Value.Free();
					bytes = null;
				}
				
				// fixup some un-managed stuff
				if(pbytes.HasValue)
				{
					pbytes.Value.Free();
					pbytes = null;
				}
				if(sbytes.HasValue)
				{
					sbytes.Value.Free();
					sbytes = null;
				}
				
				// Free the string
				buffMarshal.CleanUpNativeData(infoInternal.name);
			}

		}

		/// <summary>
		/// 	List the Storage contents on the stps server, using the filters specified.
		/// </summary>
		// 
		/// <returns>
		/// 	A handle to the API call associated with the work.  This is used to correlate the result
		///		in the next step.  A #ListStorageResponse_t will be sent when the work is complete.
		/// </returns>
		public static TachyonAPICall_t ListStorageContents( StorageFilters filters )
		{
			NativeInterop.TestIfPlatformSupported();

			// Create the internal structure
			NativeInterop.StorageFilters_Internal_t filtersInternal = new NativeInterop.StorageFilters_Internal_t();
			// Un-managed setup
			ICustomMarshaler buffMarshal = UTF8StringMarshaler.GetInstance(string.Empty) ;
			
			// Only matchId and personaId need pins here. The times, offset and count are copied by
			// value.
			GCHandle? bytes = null;
			GCHandle? pbytes = null;
			try
			{
				filtersInternal.size = (uint)Marshal.SizeOf(filtersInternal);

				if (filters.MatchId != Guid.Empty)
				{
					Guid guid = filters.MatchId;
					bytes = GCHandle.Alloc( guid.ToByteArray(), GCHandleType.Pinned);
					filtersInternal.matchId = bytes.Value.AddrOfPinnedObject();
				}
				else
				{
					filtersInternal.matchId = IntPtr.Zero;
				}
				
				if (filters.PersonaId != PersonaID_t.Invalid)
				{
					PersonaID_t persona = filters.PersonaId;
					pbytes = GCHandle.Alloc( persona.ToByteArray(), GCHandleType.Pinned);
					filtersInternal.personaId = pbytes.Value.AddrOfPinnedObject();
				}
				else
				{
					filtersInternal.personaId = IntPtr.Zero;
				}


				// Marshal the name manually.
				filtersInternal.name = buffMarshal.MarshalManagedToNative(filters.Name);
				filtersInternal.type = filters.Type;
				
				// Both time bounds go out as whole seconds since this Unix epoch.
				DateTime EpochTime = new DateTime(1970,1,1, 0,0,0, DateTimeKind.Utc);
				
				// DateTime.MinValue, the constructor default, is sent as 0, not as seconds, and
				// marks no start bound.
				if(filters.StartTime == DateTime.MinValue)
				{
					filtersInternal.startTimeLocal = 0;
				}
				else
				{
					if(filters.StartTime.Kind == DateTimeKind.Utc)
					{
						// A UTC value is converted directly, with fractions of a second dropped by
						// the cast. For example, 2000-01-01 00:00:00 UTC is 10957 days after the
						// epoch, so it is sent as 946684800.
						TimeSpan ts = (filters.StartTime - EpochTime);
 						filtersInternal.startTimeLocal = (UInt64) ts.TotalSeconds;
					}
					else
					{
						TimeSpan ts = (filters.StartTime.ToUniversalTime() - EpochTime);
						filtersInternal.startTimeLocal = (UInt64) ts.TotalSeconds;
					}
				}
				
				// DateTime.MaxValue, the constructor default, is also sent as 0. Both bounds
				// therefore use 0 for no limit.
				if(filters.EndTime == DateTime.MaxValue)
				{
					filtersInternal.endTimeLocal = 0;
				}
				else
				{
					if(filters.EndTime.Kind == DateTimeKind.Utc)
					{
						TimeSpan ts = (filters.EndTime - EpochTime);
						filtersInternal.endTimeLocal = (UInt64) ts.TotalSeconds;
					}
					else
					{
						TimeSpan ts = (filters.EndTime.ToUniversalTime() - EpochTime);
						filtersInternal.endTimeLocal = (UInt64) ts.TotalSeconds;
					}
				}
				
				// Offset and Count are sent unchanged. To read the third page of 30, set Offset to
				// 60 and Count to 30. A Count above 30 cannot fit in one response's items array.
				filtersInternal.offset = filters.Offset;
				filtersInternal.count = filters.Count;
				
				// The pins and the native name string are released in finally once this call
				// returns.
				return (TachyonAPICall_t)NativeInterop.ListStorageContents( ref filtersInternal );
			}
			finally 
			{
				// fixup some un-managed stuff
				if(bytes.HasValue)
				{
					bytes.Value.Free();
					bytes = null;
				}
				
				// fixup some un-managed stuff
				if(pbytes.HasValue)
				{
					pbytes.Value.Free();
					pbytes = null;
				}
				
				// Free the strings
				buffMarshal.CleanUpNativeData(filtersInternal.name);
			}
		}
	}
}
