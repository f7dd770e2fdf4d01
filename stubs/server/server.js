// Plain stand-in for the game server: a socket.io 4 server on 127.0.0.1 that answers the client's
// emits with `<name>_result` {code, data} (400 = success) and relays what the protocol says to the
// other players, keeping the roster, health, amounts and the daily leaderboard in memory.
// Lines typed on standard input, `EVENT JSON`, go to every client as {code:400, data:JSON}.
const http = require('http');
const crypto = require('crypto');
const readline = require('readline');
const { Server } = require('socket.io');

const SUCCESS = 400, BAD_PARAMETER = 401, USER_NOT_SET = 403, USER_NOT_FOUND = 404,
    BATTLE_DISCONNECTED = 408, NO_MORE_LEFT = 412, CHARACTER_UNKNOWN = 413;
const CLIPS = 3;
const MEDKIT = 201, AMMO_BOX = 203, COIN = 307, SOLDIER_TAG = 308;
const SPAWN_POINTS = [[-8, 2], [0, 2], [8, 2]];

const nicknames = {};      // userId -> nickname
const sockets = {};        // userId -> id of the socket that joined the battle
const players = {};        // userId -> PlayerData (the roster)
const clips = {};          // userId -> { primary, secondary } clips left
const leaderboard = {};    // userId -> { nickname, score }
const abilityItems = {};   // itemId -> AbilityItem

const httpServer = http.createServer();
const io = new Server(httpServer);

const all = (name, data) => io.emit(name, { code: SUCCESS, data });
const now = () => new Date().toISOString();
const rand = (min, max) => min + Math.random() * (max - min);
const validCharacter = (c) => Number.isInteger(c) && c >= 101 && c <= 106;

function spawnPoint()
{
    const [posX, posY] = SPAWN_POINTS[Math.floor(Math.random() * SPAWN_POINTS.length)];
    return { posX, posY, isMoving: false, facingRight: true, weaponAngle: 0, headAngle: 0 };
}

// Full health, alive, fresh amounts and clips; kill, gold and exp are kept.
function revive(userId, p, character)
{
    Object.assign(p, { character, health: 100, isDead: false, grenadeAmount: 1, abilityAmount: 1,
        isPrimaryWeapon: true, controllerData: spawnPoint() });
    clips[userId] = { primary: CLIPS, secondary: CLIPS };
    return p;
}

function userData(customId, userId)
{
    const minDate = '0001-01-01T00:00:00';
    return {
        userId,
        userInfo: {
            AccountInfo: {
                CreatedTime: now(), LastLoginTime: now(), AuthProvider: 2, DeviceLinkProvider: 3,
                EmailInfo: { email: null, password: null, gender: 0 },
                FacebookInfo: { FacebookId: null, FacebookName: null },
                AndroidDeviceInfo: { AndroidDeviceId: null, PushToken: null },
                IosDeviceInfo: { IosDeviceId: null, PushToken: null },
                CustomDeviceInfo: { CustomId: customId },
            },
            Profile: {
                IsBanned: false, BannedUntil: minDate, Nickname: nicknames[userId], Language: null,
                Level: 0, Exp: 0, CurrentTitle: null, Titles: [], Statistics: [], UnlockedAchievements: [],
                CharacterList: [], AllTags: [], AllRegistrations: [],
            },
            Inventory: { Currencies: {}, Items: [], Weapons: [] },
            Preferences: { PushEnabled: false, VibrationEnabled: false },
        },
    };
}

function leave(socket, userId)
{
    if (!players[userId] || sockets[userId] !== socket.id)
        return;
    delete players[userId];
    delete sockets[userId];
    socket.broadcast.emit('opponent_leaved', { code: SUCCESS, data: userId });
    console.log(`${userId} left the battle`);
}

// Takes damage off the victim and sends `<kind>` or, at zero, the dead event to all.
function damage(victimId, amount, hit, kind, ownerKey, ownerId)
{
    const victim = players[victimId];
    if (!victim)
        return USER_NOT_FOUND;
    if (victim.isDead)
        return SUCCESS;
    victim.health = Math.max(0, victim.health - amount);
    victim.isDead = victim.health <= 0;
    const exportGetDamageData = { affectedPlayerId: victimId, damage: amount, affectedPlayerData: victim,
        getDamageMethods: hit.getDamageMethods, damagePos: hit.damagePos };
    all((victim.isDead ? 'dead_' : 'damage_') + kind, { [ownerKey]: ownerId, exportGetDamageData });
    if (victim.isDead)
        died(victimId, ownerId);
    return SUCCESS;
}

function died(deadId, killerId)
{
    const killer = players[killerId];
    console.log(`${deadId} died` + (killerId ? ` (by ${killerId})` : ''));
    if (killer && killerId !== deadId)
    {
        killer.kill++;
        const entry = leaderboard[killerId] = leaderboard[killerId] || { nickname: killer.nickname, score: 0 };
        entry.score++;
        const victimName = players[deadId].nickname;
        all('bonus_message', { ownerId: killerId, message: `+1 KILL: ${victimName}` });
        all('killFeed_message', { ownerId: killerId, message: `${killer.nickname} killed ${victimName}` });
        all('update_dailyLeaderboard', { userId: killerId, leaderboardPlayerData: entry });
    }
    const lootItems = [COIN, COIN, SOLDIER_TAG].map((lootType) => ({ itemId: crypto.randomUUID(),
        ownerId: deadId, createdTime: now(), angle: rand(60, 120), force: rand(300, 500), lootType }));
    all('drop_loot', { ownerId: deadId, lootData: { lootItems } });
}

function dead(userId, hit, kind, method)
{
    const p = players[userId];
    if (!p)
        return BATTLE_DISCONNECTED;
    if (p.isDead)
        return SUCCESS;
    Object.assign(p, { health: 0, isDead: true });
    all(kind, { exportGetDamageData: { affectedPlayerId: userId, damage: 0, affectedPlayerData: p,
        getDamageMethods: method, damagePos: hit.damagePos } });
    died(userId, null);
    return SUCCESS;
}

// Each handler gets (data, userId, player, socket) and returns a code or {code, data}.
// `open` handlers run without sign-in; the others need it, and `battle` ones need the roster.
const handlers = {
    signin_with_customId: { open: true, fn: (d, _, __, socket) =>
    {
        if (!d.CustomId)
            return BAD_PARAMETER;
        const userId = 'u-' + d.CustomId;
        nicknames[userId] = nicknames[userId] || 'Player-' + d.CustomId;
        socket.data.userId = userId;
        console.log(`${userId} signed in`);
        return { code: SUCCESS, data: userData(d.CustomId, userId) };
    } },
    game_status: { open: true, fn: () => ({ code: SUCCESS, data: { playersInBattle: players,
        dailyLeaderboard: leaderboard, abilityItems: {}, lootItems: {}, reproducibleItems: {}, elevators: {} } }) },
    battle_join: { fn: (d, userId, _, socket) =>
    {
        if (!validCharacter(d.character))
            return CHARACTER_UNKNOWN;
        leave(socket, userId);
        const p = revive(userId, { nickname: nicknames[userId], currentTitle: '', kill: 0, gold: 0, exp: 0 }, d.character);
        players[userId] = p;
        sockets[userId] = socket.id;
        socket.broadcast.emit('opponent_joined', { code: SUCCESS, data: { playerId: userId, player: p } });
        if (!leaderboard[userId])
        {
            leaderboard[userId] = { nickname: p.nickname, score: 0 };
            all('update_dailyLeaderboard', { userId, leaderboardPlayerData: leaderboard[userId] });
        }
        console.log(`${userId} joined the battle as ${d.character}`);
        return { code: SUCCESS, data: p };
    } },
    battle_leave: { fn: (d, userId, _, socket) => (leave(socket, userId), SUCCESS) },
    player_controller: { battle: true, fn: (d, userId, p, socket) =>
    {
        const { posX, posY, isMoving, facingRight, weaponAngle, headAngle } = d;
        p.controllerData = { posX, posY, isMoving, facingRight, weaponAngle, headAngle };
        socket.broadcast.emit('opponent_controller', { code: SUCCESS, data: { ...p.controllerData, playerId: userId } });
        return SUCCESS;
    } },
    player_jump: { battle: true, fn: (d, userId, p, socket) =>
        (socket.broadcast.emit('opponent_jump', { code: SUCCESS, data: userId }), SUCCESS) },
    player_shoot: { battle: true, fn: (d, userId, p, socket) =>
        (socket.broadcast.emit('opponent_shoot', { code: SUCCESS, data: { ...d, playerId: userId } }), SUCCESS) },
    player_grenade: { battle: true, fn: (d, userId, p, socket) =>
    {
        p.grenadeAmount = Math.max(0, p.grenadeAmount - 1);
        socket.broadcast.emit('opponent_grenade', { code: SUCCESS, data: { ...d, ownerId: userId } });
        return SUCCESS;
    } },
    player_weapon_reload: { battle: true, fn: (d, userId, p, socket) =>
    {
        const weapon = p.isPrimaryWeapon ? 'primary' : 'secondary';
        if (clips[userId][weapon] <= 0)
            return NO_MORE_LEFT;
        clips[userId][weapon]--;
        socket.broadcast.emit('opponent_weapon_reload', { code: SUCCESS, data: userId });
        return SUCCESS;
    } },
    player_weapon_change: { battle: true, fn: (d, userId, p, socket) =>
    {
        p.isPrimaryWeapon = !p.isPrimaryWeapon;
        socket.broadcast.emit('opponent_weapon_changed', { code: SUCCESS,
            data: { playerId: userId, isPrimaryWeapon: p.isPrimaryWeapon } });
        return { code: SUCCESS, data: p.isPrimaryWeapon };
    } },
    damage_bullet: { battle: true, fn: (d, userId) =>
    {
        const hit = d.hitDamageData || {};
        const amount = ((d.bulletData || {}).BulletStatistic || {}).Damage || 0;
        return damage(hit.opponentId, amount, hit, 'bullet', 'bulletOwnerId', userId);
    } },
    damage_grenade: { battle: true, fn: (d, userId) =>
        damage(userId, d.damage || 0, d.hitDamageData || {}, 'grenade', 'grenadeOwnerId', d.grenadeOwnerId) },
    dead_metro: { battle: true, fn: (d, userId) => dead(userId, d, 'dead_metro', 305) },
    dead_sewer: { battle: true, fn: (d, userId) => dead(userId, d, 'dead_sewer', 306) },
    player_respawn: { battle: true, fn: (d, userId, p) =>
    {
        if (!validCharacter(d.character))
            return CHARACTER_UNKNOWN;
        all('respawn', { playerId: userId, playerData: revive(userId, p, d.character) });
        return SUCCESS;
    } },
    drop_ability: { battle: true, fn: (d, userId, p) =>
    {
        if (p.abilityAmount <= 0)
            return NO_MORE_LEFT;
        p.abilityAmount--;
        const abilityItem = { itemId: crypto.randomUUID(), ownerId: userId, createdTime: now(), dropAbilityData: d };
        abilityItems[abilityItem.itemId] = abilityItem;
        all('drop_ability', { abilityItem });
        return SUCCESS;
    } },
    take_ability: { battle: true, fn: (d, userId, p) =>
    {
        const item = abilityItems[d.abilityId];
        if (!item)
            return NO_MORE_LEFT;
        delete abilityItems[d.abilityId];
        if (d.abilityType === MEDKIT)
            p.health = 100;
        if (d.abilityType === AMMO_BOX)
            clips[userId] = { primary: CLIPS, secondary: CLIPS };
        all('take_ability', { abilityId: d.abilityId, abilityPos: d.abilityPos, abilityType: d.abilityType,
            ownerId: item.ownerId, affectedPlayerId: userId });
        return SUCCESS;
    } },
    take_loot: { fn: () => SUCCESS },
};

io.on('connection', (socket) =>
{
    console.log(`socket ${socket.id} connected`);
    for (const [name, { open, battle, fn }] of Object.entries(handlers))
    {
        socket.on(name, (data) =>
        {
            const userId = socket.data.userId;
            const p = players[userId];
            const r = !open && !userId ? USER_NOT_SET
                : battle && !p ? BATTLE_DISCONNECTED
                    : fn(data || {}, userId, p, socket);
            socket.emit(name + '_result', typeof r === 'number' ? { code: r } : r);
        });
    }
    socket.on('disconnect', () =>
    {
        console.log(`socket ${socket.id} disconnected`);
        leave(socket, socket.data.userId);
    });
});

readline.createInterface({ input: process.stdin }).on('line', (line) =>
{
    const m = line.trim().match(/^(\S+)\s*(.*)$/);
    if (!m)
        return;
    try
    {
        all(m[1], m[2] ? JSON.parse(m[2]) : undefined);
        console.log(`sent ${m[1]} to every client`);
    }
    catch (e)
    {
        console.log(`not JSON: ${m[2]}`);
    }
});

const port = Number(process.env.PORT) || 3000;
httpServer.listen(port, '127.0.0.1', () => console.log(`server stand-in listening on 127.0.0.1:${port}`));
