/*
 * Reads the build_configs CSV through PreloadCSVConfigsManager.LoadCsvFile during Awake and
 * exposes the boolean from its use4game row as a static flag, which stays false when no such row
 * exists.
 */
using System;
using ReadWriteCsv;

public class BuildConfigsManager : SingletonMonoBehaviour<BuildConfigsManager> {
	private static bool use4game = false;

	public static bool Use4game {
		get {
			return use4game;
		}
	}
	
	protected override void Awake() {
		base.Awake();
		Init();
	}
	
	private void Init() {
		using(var stream = new System.IO.MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("build_configs"))) {
			using(CsvFileReader reader = new CsvFileReader(stream)) {
				var row = new CsvRow();
				// The first row is a header and is dropped.
				reader.ReadRow(row);
				while(reader.ReadRow(row)) {
					if(row[0].Equals("use4game")) {
						use4game = Convert.ToBoolean(row[1]);
					}
				}
			}
		}
	}
}
