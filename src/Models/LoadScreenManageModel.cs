namespace Models
{
	/// <summary>
	/// Carries screen-change settings between scenes; every property starts as false, null or 0
	/// until someone sets it.
	/// </summary>
	public class LoadScreenManageModel
	{	
		public LoadScreenManageModel ()
		{
		}

		/// <summary>
		/// スイッチONになっているかどうかのフラグ　true:ONになっている false:ONになっていない
		/// </summary>
		/// <value>The screenswichflg.</value>
		public bool screenswichflg {
			get;
			set; 
		}

		/// <summary>
		/// 表示画面の名称
		/// </summary>
		/// <value>The screenname.</value>
		public string screenname {
			get;
			set; 
		}

		/// <summary>
		/// MODEメニュー選択画面で使用する戻り画面の遷移先を設定する
		/// </summary>
		/// <value>The backpage.</value>
		public string backpage {
			get;
			set; 
		}

		public int season {
			get;
			set; 
		}

		public int stage {
			get;
			set; 
		}
	}
}
