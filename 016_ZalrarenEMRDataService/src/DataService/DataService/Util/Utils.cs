using System.IO;

using Zalraren.EMR.DataService;

namespace Zalraren.EMR.DataService.Util
{
	static class Utils
	{
		/// <summary>
		/// 파일 경로 검증
		/// </summary>
		/// <param name="filepath">파일 경로</param>
		/// <returns>경로 존재 유무</returns>
		public static bool FileValidationCheck( string filepath )
		{
			return File.Exists(filepath) ? true : throw new FileNotFoundException(string.Format("{0} \r\nfilepath : {1}", new FileNotFoundException().Message, filepath));
		}
	}
}
