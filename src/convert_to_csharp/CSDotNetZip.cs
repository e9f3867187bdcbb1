/*
 * Packs and unpacks zip archives with DotNetZip, using UTF-8 entry names and skipping files that
 * raise errors.
 */
using System;
using System.Collections.Generic;
using Ionic.Zip;

public class CSDotNetZip
{
	
	public static void CreateZipFile(List<String> importFileName, String zipFileName)
	{
		ZipFile zipFile = new ZipFile(System.Text.Encoding.GetEncoding("utf-8"));
		zipFile.ZipErrorAction = Ionic.Zip.ZipErrorAction.Skip;
		
		// Only the first list entry is used, as a folder searched with its subfolders for .bytes
		// files.
		zipFile.AddSelectedFiles("name = *.bytes", importFileName[0], string.Empty, true);
	
		zipFile.Save(zipFileName);
	}
	
	public static void UnZipFile(String zipFileName, String exportDirectoryName)
	{
		using (ZipFile zip = new ZipFile(zipFileName, System.Text.Encoding.GetEncoding("utf-8")))
		{
		zip.ZipErrorAction = Ionic.Zip.ZipErrorAction.Skip;
		
		foreach (ZipEntry entry in zip)
		{
			// Files already in the target folder are replaced without asking.
			entry.ExtractExistingFile = Ionic.Zip.ExtractExistingFileAction.OverwriteSilently;
			entry.Extract(exportDirectoryName);
		}
		}
	}
	
}
