/*
 * Groups four legal and policy text models. The constructor creates each one, so all four are
 * non-null before any text is loaded, though the public setters allow replacing them.
 */
using Models;


public class SystemTextContainer
{
	// 資金決済法に基づく表示
	public SystemTextModel fund_settlement_method { get; set; }

	// 特定商取引法に基づく表示
	public SystemTextModel specified_commercial_transactions { get; set; }

	// サービス利用規約
	public SystemTextModel terms_of_service { get; set; }

	// プライバシーポリシー
	public SystemTextModel privacy_policy { get; set; }

	public SystemTextContainer ()
	{
		this.fund_settlement_method = new SystemTextModel();
		this.specified_commercial_transactions = new SystemTextModel();
		this.terms_of_service = new SystemTextModel();
		this.privacy_policy = new SystemTextModel();
	}
}
