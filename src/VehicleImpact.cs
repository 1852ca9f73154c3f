using UnityEngine;

public class VehicleImpact : MonoBehaviour
{
	/// <summary>
	/// 检测车辆行驶速度触发受伤的速度值
	/// </summary>
	private	const float CHECK_VEHICLE_SPEED = 1.0f;

	/// <summary>
	/// 小撞击的效果系数
	/// </summary>
	private const int COLLISION_SMALL_FX_COFF = 4;

	/// <summary>
	/// 中撞击的效果系数
	/// </summary>
	private const int COLLISION_MID_FX_COFF = 8;

	/// <summary>
	/// 撞击特效播放的临界系数
	/// </summary>
	private const float BROKEN_EFFECT_CHECK_COEF = 0.3f;

	/// <summary>
	/// 撞击特效播放的临界系数
	/// </summary>
	private const float BROKEN_EFFECT_MAX_COEF = 0.5f;

	[SerializeField]
	private VehicleData _vehicleData;

	/// <summary>
	/// 车辆刚体
	/// </summary>
	public Rigidbody	CurRigidbody;

	/// <summary>
	/// 当前剩余耐久
	/// </summary>
	private float		SurplusDruable;

	/// <summary>
	/// 总共有的耐久
	/// </summary>
	private float		TotalDruable;

	/// <summary>
	/// 自动损耗速度
	/// </summary>
	private	float		AutoCutDownDrubaleSpeed;

	/// <summary>
	/// 开启撞击系统
	/// </summary>
	public bool IsOpenImpact;

	/// <summary>
	/// 低耐久车辆警告
	/// </summary>
	private const float LowDurableWarn = 0.1f;

	/// <summary>
	/// 作用过坏掉的惩罚
	/// </summary>
	[SerializeField]
	private		bool	_doneBreakDownPunishment;

	/// <summary>
	/// 撞击效果系数的记录
	/// </summary>
	private float AddUpBrokenEffectCoef;

	public static VehicleImpact BuildBind(GameObject obj)
	{
		VehicleImpact vehicleImpact = obj.GetComponent<VehicleImpact>();

		if (vehicleImpact != null)
		{
			return vehicleImpact;
		}
		else
		{
			vehicleImpact = obj.AddComponent<VehicleImpact>();
			vehicleImpact.Init();
			return vehicleImpact;
		}
	}

	private void Init()
	{
		CurRigidbody = transform.GetComponent<Rigidbody>();
		_vehicleData = transform.GetComponent<VehicleData>();
		CloseImpact();
	}

	/// <summary>
	/// 当前剩余耐久百分比
	/// </summary>
	/// <value>The current surplus druable percent.</value>
	public	float	CurSurplusDruablePercent
	{
		get
		{
			return this.SurplusDruable / this.TotalDruable;
		}
	}

	private void Update()
	{
		if (!IsOpenImpact)
		{
			return;
		}

		//自动损耗
		if (_vehicleData != null && Mathf.Abs(_vehicleData.VehicleController.speed) > CHECK_VEHICLE_SPEED)
		{
			CutDurable(Time.deltaTime * AutoCutDownDrubaleSpeed);
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (!this.IsOpenImpact)
		{
			return;
		}

		//获取撞击的第一个点用于制造撞击特效
		ContactPoint contact = other.contacts[0];
		Vector3 pos = contact.point;

		float impulseResult = 0.0f;

		if(other.transform.tag == "ImpactItem")
		{
			BaseImpactItem impactItem =  other.transform.GetComponent<BaseImpactItem>();

			//撞击物品会对车造成伤害
			float impulseValue = GetImpulseValue(other.impulse);

			//如果没有被锁住
			if (!impactItem.IslockGround)
			{
				//撞击被撞击物品受到损伤
				impactItem.BeHit(impulseValue);

				impulseResult = impulseValue * impactItem.DamageVehicleCoef;

				CutDurable(impulseResult);
				PlayCollisionFx(impulseResult, pos);
				PlayBrokenEffect(impulseResult);

				impactItem.OpenAutoClean();
			}
			else  //撞击锁住的物品
			{
				if (impulseValue > impactItem.BreakageImpluse)
				{
					impactItem.Crash(other);

					impactItem.BeHit(impulseValue);

					Vector3 accountByCar = other.impulse.normalized;

					//需要的速度改变量
					float changeSpeed = (impulseValue- impactItem.BreakageImpluse) / CurRigidbody.mass;

					//计算公式依据物理定律
					float disCurSpeed = (this.CurRigidbody.mass - impactItem.Mass) / (this.CurRigidbody.mass + impactItem.Mass) * changeSpeed;

					float colSpeed = (2f * this.CurRigidbody.mass) / (this.CurRigidbody.mass + impactItem.Mass) * changeSpeed;

					Vector3 colForce = colSpeed * impactItem.Mass * accountByCar;

					if (other.contacts.Length > 0 )
					{
						other.rigidbody.isKinematic = false;
						impactItem.CurRigidbody.AddForceAtPosition(- colForce, other.contacts[0].point, ForceMode.Impulse);
					} 

					float resultImpulse = impactItem.BreakageImpluse + GetImpulseValue(colForce) * impactItem.DamageVehicleCoef;

					CutDurable(resultImpulse);
					PlayCollisionFx(resultImpulse, pos);
					PlayBrokenEffect(resultImpulse);

					CurRigidbody.velocity = - disCurSpeed * accountByCar;
				}
				else
				{
					impulseResult = impulseValue * impactItem.DamageVehicleCoef;

					CutDurable(impulseResult);
					PlayCollisionFx(impulseResult, pos);
					PlayBrokenEffect(impulseResult);

					impactItem.BeHit(impulseValue);
				}
			}

			return;
		}

		//撞击到地面电杆桥梁等，撞击物受到损伤
		impulseResult = GetImpulseValue(other.impulse);
		CutDurable(impulseResult);
		PlayCollisionFx(impulseResult, pos);
		PlayBrokenEffect(impulseResult);
	}

	/// <summary>
	/// 获取冲量值
	/// </summary>
	/// <returns>The impulse value.</returns>
	/// <param name="impulse">Impulse.</param>
	private float GetImpulseValue(Vector3 impulse)
	{
		return Mathf.Sqrt(impulse.x * impulse.x + impulse.y * impulse.y + impulse.z * impulse.z);
	}

	public	void	CloseImpact()
	{
		IsOpenImpact = false;
	}

	public void OpenImpact()
	{
		IsOpenImpact = true;
	}

	/// <summary>
	/// 加载耐久信息
	/// </summary>
	public	void	LoadDurableInfo()
	{
		VehicleContent vehicleContent = UtilsTools.FindVehicleContent(this._vehicleData.VehicleId);
		VehicleInfo vehicleInfo = SaveDataManager.Instance.GetVehicleInfo(this._vehicleData.VehicleId);

		this.SurplusDruable = vehicleInfo.CurDurableCoef * this.CurRigidbody.mass;
		this.TotalDruable = vehicleContent.GetTotalDurableCoef(vehicleInfo.DurableLv) * this.CurRigidbody.mass;

		this.AutoCutDownDrubaleSpeed = vehicleContent.AutoCutDownDurableCoef * this.CurRigidbody.mass;

		//因为进来的时候没有车子了，所以清空标志位
		this._doneBreakDownPunishment = false;
		this.TryDoBreakDownPunishment();

		//默认撞击系数重置为0
		this.ResetBrokenEffectCoef();
	}

	/// <summary>
	/// 保存耐久信息
	/// </summary>
	public	void	SaveDurableInfo()
	{
		float curDurableCoef = this.SurplusDruable / this.CurRigidbody.mass;

		SaveDataManager.Instance.SaveDurableInfo(this._vehicleData.VehicleId, curDurableCoef);
	}

	/// <summary>
	/// 记录汽车变形信息
	/// </summary>
	public	void	RecoredCarDamageInfo()
	{
		EVP.VehicleDamage vDamage = this._vehicleData.VehicleDamage;

		if (vDamage == null)
		{
			Debug.Log("车体没有损坏组件！");

			return;
		}

		//记录Mesh顶点信息
		Vector3[][] meshsVertices = new Vector3[vDamage.meshes.Length][];

		for (int i = 0; i < vDamage.meshes.Length; i++)
		{
			meshsVertices[i] = vDamage.meshes[i].mesh.vertices;
		}

		//存储
		CarDamageInfoDatContent content = new CarDamageInfoDatContent(meshsVertices);

		SaveDataManager.Instance.SaveVehicleDamageInfo(this._vehicleData.VehicleId, content);
	}

	/// <summary>
	/// 加载车辆变形信息
	/// </summary>
	public	void	LoadCarDamageInfo()
	{
		EVP.VehicleDamage vDamage = this._vehicleData.VehicleDamage;

		if (vDamage == null)
		{
			Debug.Log("车体没有损坏组件！");

			return;
		}


		//加载信息
		CarDamageInfoDatContent content = SaveDataManager.Instance.LoadVehicleDamageInfo(this._vehicleData.VehicleId);

		if (content != null)
		{
			//加载mesh
			for (int i = 0; i < vDamage.meshes.Length; i++)
			{
				vDamage.meshes[i].mesh.vertices = content.MeshsVertices[i];
			}
		}
	}

	/// <summary>
	/// 消耗耐久
	/// </summary>
	/// <param name="value">Value.</param>
	private	void	CutDurable(float value)
	{
		ChangeDurable(-value);

		this.TryDoBreakDownPunishment();
	}

	/// <summary>
	/// 恢复耐久
	/// </summary>
	public	void	AddDurableByPercent(float percent)
	{
		ChangeDurable(this.TotalDruable * percent);

		this.TryRecoverVehicleProperty();
	}

	/// <summary>
	/// 修改车辆耐久值
	/// </summary>
	/// <param name="value">Value.</param>
	public	void	ChangeDurable(float value)
	{
		SurplusDruable += value;
		
		if (SurplusDruable > TotalDruable) {
			SurplusDruable = TotalDruable;
		}

		if (SurplusDruable < 0) {
			SurplusDruable = 0;
		}

		if (SurplusDruable / TotalDruable < LowDurableWarn && !SaveDataManager.Instance.GetDurableWarn(BaseSinglton<CitySimulation.VehicleManager>.Instance.CurVehicleData.VehicleId)) {
			BaseDialog<WarnDialog>.Instance.ShowByAnim();
			SaveDataManager.Instance.SetDurableWarn(BaseSinglton<CitySimulation.VehicleManager>.Instance.CurVehicleData.VehicleId, true);
		}
	}

	/// <summary>
	/// 触发坏掉的惩罚
	/// </summary>
	private void BreakDownPunishment() 
	{
		//车辆惩罚系数
		VehicleInfo vehicleInfo = SaveDataManager.Instance.GetVehicleInfo(this._vehicleData.VehicleId);
		VehicleContent vehicleContent = UtilsTools.FindVehicleContent(this._vehicleData.VehicleId);
		VehiclePropertyConfig richPropertyInfo = new VehiclePropertyConfig(vehicleContent, vehicleInfo.PowerLv, vehicleInfo.ControlLv);

		//告诉车，车坏掉了，要惩罚
		this._vehicleData.VehicleController.SetVehicleBreakDownProperty(richPropertyInfo);
		this._doneBreakDownPunishment = true;
	}

	private void TryDoBreakDownPunishment()
	{
		//如果车辆进入了坏掉状态，触发坏掉状态
		if (this.SurplusDruable <= 0 && !this._doneBreakDownPunishment)
		{
			BreakDownPunishment();
		}
	}

	/// <summary>
	/// 尝试恢复车辆属性
	/// </summary>
	private void TryRecoverVehicleProperty()
	{
		if (this._doneBreakDownPunishment && this.SurplusDruable > 0)
		{
			RecoverVehicleProperty();
		}
	}

	/// <summary>
	/// 恢复车辆性能
	/// </summary>
	private void RecoverVehicleProperty()
	{
		//根据数据恢复车辆属性
		VehicleInfo vehicleInfo = SaveDataManager.Instance.GetVehicleInfo(this._vehicleData.VehicleId);
		VehicleContent vehicleContent = UtilsTools.FindVehicleContent(this._vehicleData.VehicleId);
		VehiclePropertyConfig richPropertyInfo = new VehiclePropertyConfig(vehicleContent, vehicleInfo.PowerLv, vehicleInfo.ControlLv);

		this._vehicleData.VehicleController.SetVehicleProperty(richPropertyInfo);

		this._doneBreakDownPunishment = false;
	}

	/// <summary>
	/// 记录撞击效果系数，当超出这个效果系数才播放撞击特效，系数越高损伤的感觉越明显
	/// </summary>
	/// <param name="impulse">Impulse.</param>
	public void PlayBrokenEffect(float impulse)
	{
		this.AddUpBrokenEffectCoef += impulse;

		if (this.AddUpBrokenEffectCoef <= this.TotalDruable * BROKEN_EFFECT_CHECK_COEF)
		{
			return;
		}

		//超出一定效果系数界限之后
		float deltaCoef = (this.AddUpBrokenEffectCoef - this.TotalDruable * BROKEN_EFFECT_CHECK_COEF) / (this.TotalDruable * BROKEN_EFFECT_MAX_COEF);

		//钳制最大值
		deltaCoef = Mathf.Clamp01(deltaCoef);

		this._vehicleData.VehicleEffect.PlayBrokenEffect(deltaCoef);
	}

	private void ResetBrokenEffectCoef()
	{
		this.AddUpBrokenEffectCoef = 0;
		this._vehicleData.VehicleEffect.StopBrokenEffect();
	}

	private void PlaySmallCollisionFx(Vector3 pos)
	{
		FxControlManager.Instance.PlayFx(1002004, pos);
	}

	private void PlayMidCollisionFx(Vector3 pos)
	{
		FxControlManager.Instance.PlayFx(1002002, pos);
	}

	private void PlayBigCollisionFx(Vector3 pos)
	{
		FxControlManager.Instance.PlayFx(1002003, pos);
	}

	/// <summary>
	/// 播放撞击效果
	/// </summary>
	/// <param name="impulseResult">Impulse result.</param>
	private void PlayCollisionFx(float impulseResult, Vector3 pos)
	{
		float value = impulseResult / CurRigidbody.mass;

		if(value < COLLISION_SMALL_FX_COFF)
		{
			PlaySmallCollisionFx(pos);
		}
		else if(value >= COLLISION_SMALL_FX_COFF && value < COLLISION_MID_FX_COFF)
		{
			PlayMidCollisionFx(pos);
		}
		else 
		{
			PlayBigCollisionFx(pos);
		}
	}

#if UNITY_EDITOR
	[ContextMenu("初始化设置组件")]
	private void InitSetCom()
	{
		Init();
	}
	#endif
}
