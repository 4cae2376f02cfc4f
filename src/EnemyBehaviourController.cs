/*
 * Runs one AI dot that spins all the time, picks a target, casts a ray along its facing until the
 * target lines up, then charges and fires itself forward. When the target is a larger threat it
 * instead waits to face away and fires at near max force. The loop runs StartLooking → lookup →
 * _StartRaycasting → FixedUpdate ray check → EmulateMouseDown → ShootEnemy → WaitAfterShooting,
 * which resumes ray-casting or looks again. _targetGO, _RayCastNow, isShoothing and _shouldRunAway
 * decide which branch runs each physics step. Eating dots grows the dot, raises its score and
 * lowers its max force, and colliding with other enemies can consume them through _ResetDot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyBehaviourController : MonoBehaviour
{
    #region Variables
    EnemyDecissionMaking _enemyDecissionMaking;
    public Image _ImageForceProgress;
    public Text _TextID;
    public GameObject _EnemyEmoji;
    Sprite enemyEmojiSprite;
    /// <summary>
    /// Radius passed to _NearByObjectLookUP every time looking restarts.
    /// </summary>
    private float _defaultLookupRadius=5f;
    public bool _shouldRunAway =false;
    float _minForce;
    float _maxForce;
    float _rotateSpeed;
    float _chargePower;
    private Rigidbody2D _EnemyRigidbody2D;
    private SpriteRenderer _EnemyDotSpriteRenderer;
    private SpriteRenderer _ArrowSpriteRendere;
    float _forceStrength;
    bool _IsAiming = false;
    /// <summary>
    /// Extra delay added once to the wait after a shot. WaitAfterShooting zeroes it and
    /// MoveRandomly restores it, so only the first shot after start or a random move waits the
    /// longer time.
    /// </summary>
    private float _randomTimeOffset=1.8f;
    float sizeIncrease;
    float sizeDecrease;
    Quaternion _rotationRunAway;
    [SerializeField]
    private GameObject _targetGO =null;
    private GameObject _threatGO = null;

    private Transform _raycastOrigin;
    [SerializeField]
    private bool _RayCastNow = false;
    [SerializeField]
    private float _distanceToRayCast = 0f;
    [SerializeField]
    private float _distanceToTarget = 0f;
     [SerializeField]
    private string _raycastHitObject;
    private LayerMask _layerMask;
    //Multiplayer features
    Vector3 _initialScalae;
    int _myScore= 0;
    Text _scoreText;
    bool isShoothing = false;
    public Collider2D enemyCollider;
    /// <summary>
    /// Spin direction; each shot flips it, so the arrow reverses after every launch.
    /// </summary>
    bool _isPositive= true;
    #endregion
    #region Initialization
    void Awake()
    {
        _enemyDecissionMaking = this.GetComponent<EnemyDecissionMaking>();
        _EnemyRigidbody2D = GetComponent<Rigidbody2D>();
        _EnemyDotSpriteRenderer = GetComponent<SpriteRenderer>();
        // Child 0 must carry the arrow's SpriteRenderer; setEnemyArrowPowerColor recolours it.
        _ArrowSpriteRendere = transform.GetChild(0).GetComponent<SpriteRenderer>();
        _raycastOrigin = transform;
        _initialScalae = new Vector3(1f, 1f, 1f);
    }
    void Start()
    {
        _forceStrength = 0;
        sizeIncrease = GlobalConstantManager._instance.PLAYER_ENEMY_SIZE_INCREASE_VALUE;
        sizeDecrease = GlobalConstantManager._instance.PLAYER_ENEMY_DECREASE_SIZE_VALUE_PER_DOT;
        _InitializeEnemyDot();
          StartCoroutine(WaitForGameStart());
           
    }
    /// <summary>
    /// Polls once per frame until the game starts, then waits one more second before the first
    /// lookup.
    /// </summary>
    IEnumerator WaitForGameStart(){
        while(!GameManager._instance._startGame){
            yield return new WaitForEndOfFrame();
        }
         Invoke ("StartLooking", 1);
    }
    void StartLooking(){
        // A charge or wait still running is dropped, and the dot is freed from it.
        StopAllCoroutines();
        isShoothing = false;
        // Releases the FreezeAll from FreezeOnCharge, which ShootEnemy would have cleared had its
        // coroutine not just been stopped.
        _EnemyRigidbody2D.constraints = RigidbodyConstraints2D.None;
        _UnfillForceImage();
        _enemyDecissionMaking._NearByObjectLookUP(_defaultLookupRadius);
    }
    void ChangeTargetToPlayer(){
        GameObject _nearByPlayerObj = _enemyDecissionMaking._playerInstance;

        float _scaleDifference = _enemyDecissionMaking.GetScaleDifference(_nearByPlayerObj);
        // A player at least as large is a threat: it becomes the target, _shouldRunAway is set,
        // and ray-casting starts at once. The ray range is the current distance plus 5, so the
        // target may drift 5 units before this dot gives up.
        if (_nearByPlayerObj.transform.localScale.x >= transform.localScale.x)
        {
                _targetGO = _nearByPlayerObj;
                _distanceToRayCast = Vector2.Distance(transform.position, _targetGO.transform.position) + 5f;
                _shouldRunAway = true;
                _RayCastNow = true;
        }
        else
        {
            // A smaller player only becomes prey. Below scale 2.3 it also needs GetScaleDifference
            // ≥ 0.5; at 2.3 or above any smaller player qualifies. These branches set the target
            // and range but leave _RayCastNow as it is.
            if (_nearByPlayerObj.transform.localScale.x < 2.3f)
            {
                if (_scaleDifference >= 0.5f)
                {
                    if (_nearByPlayerObj.transform.localScale.x < transform.localScale.x)
                    {
                        _targetGO = _nearByPlayerObj;
                        _distanceToRayCast = Vector2.Distance(transform.position, _targetGO.transform.position) + 5f;
                    }
                }
            }
            else
            { if (_nearByPlayerObj.transform.localScale.x < transform.localScale.x)
                {
                _targetGO = _nearByPlayerObj;
                _distanceToRayCast = Vector2.Distance(transform.position, _targetGO.transform.position) + 5f;
                }
            }
        }
    }
    private void Update() {
        setEnemyArrowPowerColor();
    }
    #endregion

    #region Logic
    void FixedUpdate()
    {
        #region dotSpin
        // Retargeting to the player runs only while this enemy is visible, the player exists and
        // is active, and no shot is charging. An enemy target is swapped only if it is smaller
        // than the player; any other non-player target is always swapped.
        if (_enemyDecissionMaking.thisEnemyVisible && _enemyDecissionMaking._playerInstance != null && !isShoothing && _enemyDecissionMaking._playerInstance.activeInHierarchy )
        {
            if (_targetGO != null)
            {
                if (!_targetGO.CompareTag("player") )
                {
                    if(_targetGO.CompareTag("enemy")){
                        if(_targetGO.transform.localScale.x< _enemyDecissionMaking._playerInstance.transform.localScale.x){
                            ChangeTargetToPlayer();
                        }
                    }
                    else {
                        ChangeTargetToPlayer();
                    }
                }
            }
            else
            {
                ChangeTargetToPlayer();
            }
        }
        #endregion
        #region Raycastlogic
        if (_RayCastNow)
        {
            bool _IsfirstPrivCall = false;
            // Leaving the ray range, or losing the target, ends casting and restarts the lookup.
            if (_targetGO != null && Vector2.Distance(transform.position, _targetGO.transform.position) <= _distanceToRayCast)
            {
                    _distanceToTarget = Vector2.Distance(transform.position, _targetGO.transform.position);

                    // _raycastOrigin is this transform, so the ray follows the spinning facing
                    // (local right), which is also the direction a shot is fired.
                    RaycastHit2D[] _rayCastHitArr = Physics2D.RaycastAll(this.transform.position, _raycastOrigin.right, _distanceToRayCast);
                    foreach (RaycastHit2D _hit in _rayCastHitArr)
                    {
                        _raycastHitObject= _hit.collider.name;
                        // Hits on itself, compared by name, and on borders are ignored.
                        if (_hit.collider.name != this.transform.name && !_hit.collider.CompareTag("border"))
                        {
                            if (_hit.collider != null && _targetGO != null && !_IsfirstPrivCall)
                            {
                                if (Vector2.Distance(transform.position, _targetGO.transform.position) > _distanceToRayCast
                                    || !_targetGO.activeInHierarchy)
                                {
                                    _EndRaycasting();
                                    StartLooking();
                                }
                                else
                                {
                                    // The target is recognised by its name rather than by
                                    // reference.
                                    if (_hit.collider.gameObject.name == _targetGO.name)
                                    {
                                        // When hunting, an aligned target ends casting and starts
                                        // a normal charge. When fleeing, it stores the heading
                                        // opposite the current one, and the run-away branch below
                                        // fires once the spin comes round to it.
                                        if(!_shouldRunAway){
                                        if(!isShoothing){
                                        _EndRaycasting();
                                        StartCoroutine(EmulateMouseDown(false));
                                        }
                                        } else {
                                            _rotationRunAway = transform.rotation * Quaternion.Euler(0, 0, 180);
                                            _EndRaycasting();
                                        }
                                    }
                                }
                            }
                            else if (_hit.collider != null && _targetGO == null)
                            {
                                _EndRaycasting();
                                StartLooking();
                            }
                        }
                    }
            }
            else
            {
                _EndRaycasting();
                StartLooking();
            }
        }
        else if (_shouldRunAway)
        {
        // Fires when the facing is within 30° either side of the stored heading, e.g. stored z =
        // 200 triggers for current z between 170 and 230.
        float currentRot = transform.rotation.eulerAngles.z;
        if (currentRot + 30 > _rotationRunAway.eulerAngles.z)
            {
                if (currentRot - 30 < _rotationRunAway.eulerAngles.z)
                {    _shouldRunAway= false;
                     if(!isShoothing){
                     _EndRaycasting();
                     StartCoroutine(EmulateMouseDown(true));
                     } 
                }
            }
        }
        #endregion
        // Time.deltaTime inside FixedUpdate is the fixed step, so this spins _rotateSpeed degrees
        // per second in the current direction.
        if(_isPositive){
        _EnemyRigidbody2D.MoveRotation(_EnemyRigidbody2D.rotation + (_rotateSpeed) * Time.deltaTime);
        }
        else if(!_isPositive) {
        _EnemyRigidbody2D.MoveRotation(_EnemyRigidbody2D.rotation - (_rotateSpeed) * Time.deltaTime);
        }
    }
    /// <summary>
    /// A null target does not start casting; it ends any casting in progress.
    /// </summary>
    public void _StartRaycasting(GameObject _aimGO, float _distance)
    {

        if (_aimGO != null)
        {
            _distanceToRayCast = _distance;
            _targetGO = _aimGO;
            _RayCastNow = true;
        }
        else
        {
            _EndRaycasting();
        }

    }
    /// <summary>
    /// Also calls _ResetObj on the decision component, so every stop of casting clears that state
    /// as well.
    /// </summary>
    public void _EndRaycasting()
    {
        _RayCastNow = false;
        _enemyDecissionMaking._ResetObj();
        _distanceToRayCast = 0f;
    }
    #endregion

    #region OnTriggerEnter2D
    /// <summary>
    /// A dot still overlapping on later physics steps is collected through this stay callback as
    /// well as on entry.
    /// </summary>
    private void OnTriggerStay2D(Collider2D _CollidedPoint)
    {
        GameObject _CollidedGo = _CollidedPoint.gameObject;
        if (_CollidedGo.CompareTag("collectible_dot"))
         {
             CollectDot(_CollidedGo) ;
         }
    }
    void OnTriggerEnter2D(Collider2D _CollidedPoint)
    {
        GameObject _CollidedGo = _CollidedPoint.gameObject;
        if (_CollidedGo.CompareTag("collectible_dot"))
        {
            CollectDot(_CollidedGo);
        }
        else if (_CollidedGo.CompareTag("collectible_crystal"))
        {
            CollectCrystal(_CollidedGo);
        }
    }
    /// <summary>
    /// The dot is respawned by DotSpawner, a sound plays only if this enemy is visible, and the
    /// enemy then grows by one step.
    /// </summary>
    private void CollectDot(GameObject _CollidedGO)
    {
        DotSpawner._instance._RespawnDot(_CollidedGO);
        if(_enemyDecissionMaking.thisEnemyVisible){
            Au.dio.playRandomSound(So.und.DotCollect, 0.1f);
        }
        _IncreaseEnemySize();
    }
    /// <summary>
    /// Crystals give no growth; they spawn a score prefab at this dot before the crystal is
    /// respawned.
    /// </summary>
    private void CollectCrystal(GameObject _CollidedGO)
    {
        if(_enemyDecissionMaking.thisEnemyVisible){
        Au.dio.playGameplaySound(So.und.CrystalCollect, 0.3f);
        }
        DotSpawner._instance._SpawnScorePrefab(this.gameObject);                       
        DotSpawner._instance._RespawnCrystal(_CollidedGO);
    }
    #endregion
    #region OnCollisionEnter2D
    /// <summary>
    /// Only enemy-on-enemy contacts count, and only while this enemy is visible. Both bodies
    /// receive the callback, so each side runs its own check.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D _CollidedPoint) {
        var _CollidedGO = _CollidedPoint.gameObject;
        if (!_CollidedGO.CompareTag("border"))
        {
            if(_CollidedGO.CompareTag("enemy")){
                if(_enemyDecissionMaking.thisEnemyVisible){
           float _scaleDifference = _enemyDecissionMaking.GetScaleDifference(_CollidedGO.gameObject);
           // Under the bounce threshold only the larger side eats the other. At or above it, each
           // side that sees the collision eats the other on a 50% roll, whichever one is larger.
           if(_scaleDifference<GlobalConstantManager._instance.SCALE_DIFFERENCE_TO_BOUNCE){
                if(transform.localScale.x>_CollidedGO.gameObject.transform.localScale.x){
                DotSpawner._instance._SpawnScorePrefab(this.gameObject);
                // Dots dropped = round((victim scale − 0.9) / 0.1), e.g. scale 1.5 gives 6 dots
                // and scale 1.0 gives 1.
                int _dots =Mathf.RoundToInt((_CollidedGO.gameObject.transform.localScale.x-0.9f)/0.1f);
                DotSpawner._instance._SpawnDotsOnenemyDeath(_CollidedGO.gameObject,_dots,this.gameObject);
                    if(_enemyDecissionMaking.thisEnemyVisible){
                    Au.dio.playGameplaySound(So.und.PlayerDied, 0.1f);
                    }
                // The victim is not destroyed; _ResetDot moves it to a new position at base scale
                // with zero score.
                _CollidedGO.GetComponent<EnemyBehaviourController>()._ResetDot();
                }
           } else {
                float val = Random.Range(0f, 1f);
            if(val>=0.5f){
                DotSpawner._instance._SpawnScorePrefab(this.gameObject);
                int _dots =Mathf.RoundToInt((_CollidedGO.gameObject.transform.localScale.x-0.9f)/0.1f);
                DotSpawner._instance._SpawnDotsOnenemyDeath(_CollidedGO.gameObject,_dots,this.gameObject);
                if(_enemyDecissionMaking.thisEnemyVisible){
                Au.dio.playGameplaySound(So.und.PlayerDied, 0.1f);
                }
                _CollidedGO.GetComponent<EnemyBehaviourController>()._ResetDot();
            }
           }
                }
            } 
        }
    }

    private void OnCollisionStay2D(Collision2D _CollidedPoint) {
        GameObject _CollidedGo = _CollidedPoint.collider.gameObject;
        if(_CollidedGo.CompareTag("border")){
            // While touching a border, each physics step pushes the dot out along the first
            // contact normal with strength 3.
            GetComponent<Rigidbody2D>().AddForceAtPosition(_CollidedPoint.contacts[0].normal*3f, _CollidedPoint.contacts[0].point);
        }
    }
    #endregion
    public void _GenerateNewClone()
    {
        DotSpawner._instance._SpawnDot();
    }
    public void _GenerateNewCrystal()
    {
         DotSpawner._instance._SpawnCrystal();
    }
    /// <summary>
    /// Velocity is zeroed first so the shot does not add to existing drift. Force goes along local
    /// right, the facing, and the spin direction flips.
    /// </summary>
    public void _AddForceToEnemy(float _recievedForceStrength)
    {
        _EnemyRigidbody2D.velocity = Vector2.zero;
        _EnemyRigidbody2D.AddRelativeForce(Vector2.right * _recievedForceStrength);
        _isPositive = !_isPositive;
    }
    public void _AddOppositeForceToEnemy(float _recievedForceStrength)
    {
        _EnemyRigidbody2D.velocity = Vector2.zero;
        // Same as _AddForceToEnemy but fires backward along the facing.
        _EnemyRigidbody2D.AddRelativeForce(-Vector2.right * _recievedForceStrength);
        _isPositive = !_isPositive;
    }
    public void MoveRandomly()
    {
        _EndRaycasting();
        // Restores the extra post-shot delay, so the wait after this random move is longer.
        _randomTimeOffset = 1.8f;
        if(!isShoothing){
        StartCoroutine(EmulateMouseDown(true));
        }
    }
    /// <summary>
    /// Mimics a held press. The body is frozen and _chargePower is added each frame until a random
    /// threshold is reached, with the bar filled as a fraction of _maxForce, then it fires. With
    /// _minForce 300 and _maxForce 1000, the threshold falls between 500–600 and 1000. Charge
    /// length is counted in frames, not seconds.
    /// </summary>
    IEnumerator EmulateMouseDown(bool moveAtMaxForce = false, bool runAway = false)
    {
        _IsAiming = true;
        isShoothing =true;
        _forceStrength = 0f;
        FreezeOnCharge();
        float _randomMouseDownTime = Random.Range(_minForce + Random.Range(200, 300), _maxForce);
        if (moveAtMaxForce)
        {
            // A max-force charge stops 50–100 short of _maxForce, so near-max shots are only
            // slightly randomised.
            _randomMouseDownTime = _maxForce - Random.Range(50, 100);
        }
        
        while (_forceStrength < _randomMouseDownTime)
        {
            _forceStrength += _chargePower;
            _FillForceImage(_forceStrength/_maxForce);
            yield return null;
        }
        // The last addition can overshoot the threshold, so the final strength is capped at
        // _maxForce.
        if (_forceStrength > _maxForce)
        {
            _forceStrength = _maxForce;
        }
        ShootEnemy();
        yield break;
    }
    /// <summary>
    /// Each growth step lowers the max force, floored at half of MAX_FORCE_VALUE_FOR_DOT, e.g. 1000
    /// gives a floor of 500, so bigger dots shoot weaker but never below that.
    /// </summary>
    private void _DecreaseMaxSpeed()
    {
        _maxForce = _maxForce - (GlobalConstantManager._instance.DECREASE_FORCE_VALUE_PER_DOT);
        if(_maxForce< GlobalConstantManager._instance.MAX_FORCE_VALUE_FOR_DOT/2){
        _maxForce = GlobalConstantManager._instance.MAX_FORCE_VALUE_FOR_DOT/2;
        }
    }
    private void FreezeOnCharge()
    {
        // Holds position and rotation while charging; ShootEnemy or StartLooking releases it.
        _EnemyRigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
    }
    private void ShootEnemy()
    {
        _EnemyRigidbody2D.constraints = RigidbodyConstraints2D.None;
        _AddForceToEnemy(_forceStrength);
        _UnfillForceImage();
        StartCoroutine(WaitAfterShooting());
    }
    IEnumerator WaitAfterShooting()
    {
        // Waits 0.2–0.4 s plus any one-off offset. Afterwards casting resumes on the same target
        // if one is still set; otherwise the lookup restarts.
        float time = Random.Range(0.2f, 0.4f);
        time += _randomTimeOffset;
        _randomTimeOffset = 0f;
        yield return new WaitForSeconds(time);
        _forceStrength = _minForce;
        _IsAiming = false;
        isShoothing =false;
        if (_targetGO != null)
        {
            _RayCastNow = true;
        }
        else
        {
            StartLooking();
        }
        yield break;
    }
    #region ForceAndScale
    public void _FillForceImage(float _Progress)
    {
        // Values above 1 leave the bar as it is, so the final overshoot frame is not drawn.
        if (_Progress <= 1)
        _ImageForceProgress.fillAmount = _Progress;
    }
    public void _UnfillForceImage()
    {
        _ImageForceProgress.fillAmount = 0;
    }
    #endregion
    /// <summary>
    /// Loads force, charge and spin constants, then derives score and max force from the current
    /// scale through setSpeedAndScoreBasedOnSize.
    /// </summary>
    public void _InitializeEnemyDot()
    {
        _minForce = GlobalConstantManager._instance.MIN_FORCE_ENEMY;
        _maxForce = GlobalConstantManager._instance.MAX_FORCE_ENEMY;
        _chargePower = GlobalConstantManager._instance.CHARGE_POWER;
        _rotateSpeed = GlobalConstantManager._instance.ARROW_ROTATING_SPEED;
        setEnemyArrowPowerColor();
        setSpeedAndScoreBasedOnSize();
    }
    public void _ResetDot()
    {
        setEnemyArrowPowerColor();
        this.transform.position = RandomnessManager._instance._ResetEnemyPos();
        // Scale and sizeIncrease are restored before _InitializeEnemyDot, so the size replay loop
        // does not run (1 < 1 is false) and the score stays 0.
        this.transform.localScale = _initialScalae;
        _myScore=0;
        sizeIncrease = GlobalConstantManager._instance.PLAYER_ENEMY_SIZE_INCREASE_VALUE;
        _InitializeEnemyDot();
        _enemyDecissionMaking.ResetLookup();
        _EndRaycasting();
        StartLooking();
    }
    private void setEnemyArrowPowerColor()
    {
         // Runs every Update and only when a player instance exists. Colour index 3 shows when the
         // player is smaller than this dot, index 2 otherwise.
         if (_enemyDecissionMaking._playerInstance)
        {
        GameObject _nearByPlayerObj = _enemyDecissionMaking._playerInstance;
        float _scaleDifference = _enemyDecissionMaking.GetScaleDifference(_nearByPlayerObj);
        Color _color;
        if (_nearByPlayerObj.transform.localScale.x < gameObject.transform.localScale.x)
        {
            _color = GlobalConstantManager._instance._Colors[3].Color_Value;
        }
        else
        {
            _color = GlobalConstantManager._instance._Colors[2].Color_Value;
        }
        _ImageForceProgress.color = _color;
        _ArrowSpriteRendere.color = _color;
        }
    }
    IEnumerator WaitToSpawn(){
        yield return new WaitForSeconds(5f);
    }
     #region  Multiplayer related
    /// <summary>
    /// Shows the tattoo sprite on the emoji child and posts the starting score to the leaderboard.
    /// </summary>
    public void _SetEnemyIDandColor(string _id, Sprite tattoo){
    enemyEmojiSprite = tattoo;
    _EnemyEmoji.GetComponent<SpriteRenderer>().sprite = enemyEmojiSprite;
    SendScore();
    }
    private void SendScore(){
      // Leaderboard rows are keyed by the GameObject name, which the spawner sets to the nickname.
      ScoreBoard._instance._UpdateLeaderboard(gameObject.name, _myScore);
    }
    /// <summary>
    /// Builds a legacy 0.3 s clip that shrinks _Go to zero while moving it to this dot's position
    /// at call time. _Go must have an Animation component.
    /// </summary>
    public void _CreateAnimation(GameObject _Go){
     var _anim = _Go.GetComponent<Animation>();
    var _curveScaleX = AnimationCurve.Linear(0f, _Go.transform.localScale.x, 0.3f, 0f);
    var _curveScaleY = AnimationCurve.Linear(0f, _Go.transform.localScale.y, 0.3f, 0f);
    var _curveposX = AnimationCurve.Linear(0f, _Go.transform.position.x, 0.3f, this.transform.position.x);
    var _curveposY = AnimationCurve.Linear(0f, _Go.transform.position.y, 0.3f, this.transform.position.y);
    var _animationClip = new AnimationClip();
    _animationClip.legacy = true;
    _animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", _curveScaleX);
    _animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", _curveScaleY);
    _animationClip.SetCurve(string.Empty, typeof(Transform), "position.x", _curveposX);
    _animationClip.SetCurve(string.Empty, typeof(Transform), "position.y", _curveposY);
    _anim.AddClip(_animationClip, "test");
    _anim.Play("test");
    
    }
    /// <summary>
    /// The score always rises, but growth happens only while scale is at or below
    /// PLAYER_ENEMY_MAX_SIZE. Each growth shrinks the next step by sizeDecrease, floored at 0.01.
    /// With 0.1 and 0.01, scale goes 1 → 1.1 → 1.19 → 1.27.
    /// </summary>
    public void _IncreaseEnemySize()
    {
        _myScore++;
        SendScore();

        if (this.gameObject.transform.localScale.x <= GlobalConstantManager._instance.PLAYER_ENEMY_MAX_SIZE)
        {
            this.gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + sizeIncrease, gameObject.transform.localScale.y + sizeIncrease, gameObject.transform.localScale.z + sizeIncrease);
            sizeIncrease = sizeIncrease - sizeDecrease;
            if (sizeIncrease < 0.01f)
            {
                sizeIncrease = 0.01f;
            }
         _DecreaseMaxSpeed();
        }
    }
    /// <summary>
    /// Replays growth steps from scale 1 up to the current scale, adding one score point and one
    /// max-force cut per step, so a dot spawned large gets matching score and speed. With scale
    /// 1.25, increase 0.1 and decrease 0.01, the steps run 1 → 1.1 → 1.19 → 1.27, giving 3 points.
    /// The 0.01 floor keeps each step positive, so the loop always ends.
    /// </summary>
    public void setSpeedAndScoreBasedOnSize()
    {
        float tempScale = 1f;
        while(tempScale<gameObject.transform.localScale.x){
            _myScore++;
            tempScale+=sizeIncrease;
            sizeIncrease = sizeIncrease - sizeDecrease;
            if (sizeIncrease < 0.01f)
            {
                sizeIncrease = 0.01f;
            }
         _DecreaseMaxSpeed();
        }
        SendScore();
    }
     #endregion
}
