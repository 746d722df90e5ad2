// Stand-in for the casino game server, which can't be had: a plain Node.js + socket.io 4 server
// with in-memory state that speaks the messages the client scripts send and read. Every answer
// is computed from what was asked and what happened before; rounds run on timers from the start.
'use strict';
const http = require('http'), fs = require('fs'), path = require('path'), crypto = require('crypto');
const { Server } = require('socket.io');

// ---------------------------------------------------------------- settings
const env = (k, d) => (process.env[k] === undefined || process.env[k] === '' ? d : process.env[k]);
const num = (k, d) => { const v = Number(env(k, d)); return Number.isFinite(v) && v >= 0 ? v : d; };
const PORT = num('PORT', 3140), R3 = num('ROUND_SECONDS_3D', 300), RS = num('ROUND_SECONDS_SORAT', 90);
const INIT = num('SORAT_INIT_SECONDS', 5), SPIN = num('SPIN_SECONDS', 8), MAINT = num('MAINTENANCE_SECONDS', 0);
const FIX3 = env('FIXED_WINNER_3D', ''), FIXS = env('FIXED_WINNER_SORAT', ''), VERSION = env('APP_VERSION', '1.0');
const SEED = env('SEED_FILE', path.join(__dirname, 'seed.json'));
const BASE = `http://127.0.0.1:${PORT}/`, STARTED = Date.now();
const DECLARE = Math.max(0, Math.min(4, SPIN - 1)); // Sorat: WINNER_DECLARE/WIN this long after START_SPIN (the wheel has stopped)
// Betting closes 20 s (3D) / 10 s (Sorat) before the draw, as the client locks; the grace keeps a
// bet the client sends right at its lock (Sorat's automatic last-10-seconds bet) from being refused.
const CLOSE3 = 20 - 1, CLOSES = 10 - 2;
const UNIT = 11, PAY3 = 100, PAYS = 10, COMMISSION = 10, BET_MIN = 1, BET_MAX = 5000;
const DIGITS = '0123456789'.split('');
const KEYS = ['Amrela', 'Ball', 'Sun', 'Lamp', 'Cow', 'WatterDoll', 'Kite', 'Gariyo', 'Rose', 'Butterfly', 'Egle', 'Rebit'];

// ---------------------------------------------------------------- helpers
const p2 = n => String(n).padStart(2, '0');
const dstr = d => `${p2(d.getDate())}/${p2(d.getMonth() + 1)}/${d.getFullYear()}`;
const tstr = (d, sec) => `${p2(d.getHours() % 12 || 12)}:${p2(d.getMinutes())}${sec ? ':' + p2(d.getSeconds()) : ''} ${d.getHours() < 12 ? 'AM' : 'PM'}`;
const dtstr = (d, sec) => `${dstr(d)} ${tstr(d, sec)}`;
const iso = d => d.toISOString();
const newId = () => crypto.randomBytes(12).toString('hex');
const rnd = n => crypto.randomInt(n);
const sum = (a, f) => a.reduce((s, x) => s + f(x), 0);
const ok = (data, msg = '') => ({ err: false, msg, data: data === undefined ? '' : data });
const no = (msg, data = '') => ({ err: true, msg, data });
const yes = v => v === true || v === 'true' || v === 1;
const total = u => u.chips + u.game_winning;
const dayStart = d => new Date(d.getFullYear(), d.getMonth(), d.getDate());
const nextDay = d => new Date(d.getFullYear(), d.getMonth(), d.getDate() + 1);

function parseDay(s) { // d/M/yyyy or d-M-yyyy (leading zeros optional)
  const m = /^(\d{1,2})[/-](\d{1,2})[/-](\d{4})$/.exec(String(s || '').trim());
  if (!m) return null;
  const d = new Date(+m[3], +m[2] - 1, +m[1]);
  return d.getDate() === +m[1] && d.getMonth() === +m[2] - 1 ? d : null;
}
// [from, to) in ms for a request's dates: today when not filtered, null when a date is bad
function range(d) {
  d = d && typeof d === 'object' ? d : {};
  const f = d.from ?? d.from_date ?? d.start_date, t = d.to ?? d.to_date ?? d.end_date;
  const filtered = 'is_filter' in d ? yes(d.is_filter) : !!(f || t);
  if (!filtered || (!f && !t)) { const s = dayStart(new Date()); return [+s, +nextDay(s)]; }
  const a = parseDay(f || t), b = parseDay(t || f);
  return a && b ? [+a, +nextDay(b)] : null;
}
const inRange = (rg, d) => +d >= rg[0] && +d < rg[1];

// ---------------------------------------------------------------- state
const users = [], tickets = [], tix = new Map(), logs = [], withdraws = [];
function addUser(name, password, chips, winning, parent) {
  const u = { _id: newId(), user_name: name, password: String(password), chips, game_winning: winning, parent,
    blocked: false, blockMsg: '', auto: {}, socks: new Set(), updatedAt: new Date() };
  users.push(u);
  return u;
}
const byName = n => users.find(u => u.user_name === String(n ?? '').trim());
const byId = id => users.find(u => u._id === id);
for (const s of JSON.parse(fs.readFileSync(SEED, 'utf8')).users || [])
  addUser(s.user_name, s.password, Math.floor(+s.chips || 0), Math.floor(+s.game_winning || 0), null);

const CH = 'ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789';
function ticketId() { let t; do t = Array.from({ length: 10 }, () => CH[rnd(36)]).join(''); while (tix.has(t)); return t; }

function send(u, en, data) { for (const s of u.socks) s.emit('res', { en, data }); }
const pushWallet = u => send(u, 'UPDATED_WALLET', { chips: u.chips, game_winning: u.game_winning });
// every wallet change goes through here: logged for WALLET_LOGS, turnover and balance history
function wallet(u, delta, type, sender, receiver, remarks, quiet) {
  const open = u.chips;
  u.chips += delta; u.updatedAt = new Date();
  logs.push({ uid: u._id, sender, receiver, trnx_type: type, opening_bal: open, delta, trnx_amount: Math.abs(delta),
    total_bucket: u.chips, remarks, createdAt: u.updatedAt });
  if (!quiet) pushWallet(u);
}

// ---------------------------------------------------------------- games and rounds
function makeGame(kind, pfx, name, R) { return { kind, pfx, name, R, joined: new Set(), results: [], round: null, phase: '', phaseEnd: 0, no: 0, lastWin: new Map() }; }
const G3 = makeGame('3d', 'SINGLE_CHANCE_3D_ONE_', '3D', R3), GS = makeGame('sorat', 'LUCKY_SORAT_', 'SORAT', RS);
const GAMES = [G3, GS];

function pick(g, fixed) {
  if (fixed) {
    const [card, r] = fixed.split('|').map(x => x.trim());
    return { card, reward: r !== undefined ? parseInt(r, 10) || 0 : card.includes('-') ? 3 : 0 };
  }
  if (g.kind === 'sorat') return { card: KEYS[rnd(12)], reward: rnd(100) < 15 ? 2 : 0 };
  const x = rnd(100), a = rnd(10);
  if (x < 15) { let b = rnd(9); if (b >= a) b++; return { card: `${Math.min(a, b)}-${Math.max(a, b)}`, reward: 3 }; }
  return { card: String(a), reward: x < 30 ? 2 : 0 };
}
const cycle = g => (g.kind === '3d' ? R3 + SPIN : INIT + RS + SPIN) * 1000;
for (const g of GAMES) for (let i = 10; i > 0; i--) g.results.push({ ...pick(g), at: new Date(STARTED - i * cycle(g)) });
const last10 = g => g.results.slice(-10).map(r => `${r.card}|${r.reward}`);
const secsLeft = g => Math.max(0, Math.round((g.phaseEnd - Date.now()) / 1000));
function newRound(g, drawAt) { g.no++; g.round = { id: newId(), no: String(100000 + g.no), game: g.kind, drawAt: new Date(drawAt), result: null, done: false }; }
function push(g, en, data) { for (const s of g.joined) s.emit('res', { en: g.pfx + en, data: typeof data === 'function' ? data(s.data.u) : data }); }

function start3() {
  newRound(G3, Date.now() + R3 * 1000);
  G3.phase = 'bet'; G3.phaseEnd = +G3.round.drawAt;
  push(G3, 'GAME_TIMER_START', info3);
  setTimeout(draw3, R3 * 1000);
}
function draw3() {
  const r = G3.round;
  r.result = pick(G3, FIX3);
  G3.phase = 'spin'; G3.phaseEnd = Date.now() + SPIN * 1000;
  G3.results.push({ ...r.result, at: r.drawAt });
  push(G3, 'START_SPIN', { timer: SPIN, win_card: r.result.card, reward: r.result.reward });
  settle(G3, r);
  setTimeout(start3, SPIN * 1000);
}
function initS() {
  newRound(GS, Date.now() + (INIT + RS) * 1000);
  GS.phase = 'init'; GS.phaseEnd = Date.now() + INIT * 1000;
  push(GS, 'INIT_GAME', { time: INIT, msg: `Game ${GS.round.no} starts` });
  setTimeout(betS, INIT * 1000);
}
function betS() {
  GS.phase = 'bet'; GS.phaseEnd = +GS.round.drawAt;
  push(GS, 'GAME_TIMER_START', { timer: RS });
  setTimeout(spinS, RS * 1000);
}
function spinS() {
  const r = GS.round;
  r.result = pick(GS, FIXS);
  GS.phase = 'spin'; GS.phaseEnd = Date.now() + SPIN * 1000;
  push(GS, 'START_SPIN', { timer: SPIN, win_card: r.result.card, reward: r.result.reward });
  setTimeout(() => {
    GS.results.push({ ...r.result, at: r.drawAt });
    push(GS, 'WINNER_DECLARE', { next_deal_time: tstr(new Date(GS.phaseEnd + (INIT + RS) * 1000)), last_win_cards: last10(GS) });
    settle(GS, r);
  }, DECLARE * 1000);
  setTimeout(initS, SPIN * 1000);
}

function winOf(t, res) {
  if (t.game === 'sorat') return (t.cards[res.card] || 0) * PAYS * (res.reward > 1 ? res.reward : 1);
  const units = c => Math.floor((t.cards[c] || 0) / UNIT);
  if (res.reward === 3) return sum(res.card.split('-'), c => units(c) * PAY3);
  return units(res.card) * PAY3 * (res.reward === 2 ? 2 : 1);
}
function doClaim(g, t, u, quiet) {
  t.status = 3; t.claimedAt = new Date();
  wallet(u, t.win, 'WIN', g.name, u.user_name, `Win on ticket ${t.ticket_id}`, quiet);
}
// At the draw: losses 4, wins 2 (not claimed); auto claim (or, in Sorat, a player in the game) 3
function settle(g, r) {
  const paid = new Map();
  g.lastWin = new Map();
  for (const t of tickets) {
    if (t.round !== r || t.status !== 0) continue;
    t.win = winOf(t, r.result);
    if (!t.win) { t.status = 4; continue; }
    const u = byId(t.uid);
    t.status = 2;
    g.lastWin.set(u._id, (g.lastWin.get(u._id) || 0) + t.win);
    if (t.ac || u.auto[g.kind] || (g.kind === 'sorat' && [...u.socks].some(s => g.joined.has(s)))) {
      doClaim(g, t, u, true);
      paid.set(u, (paid.get(u) || 0) + t.win);
    }
  }
  r.done = true;
  for (const [u, w] of paid) {
    if (g.kind === 'sorat') for (const s of u.socks) if (g.joined.has(s)) s.emit('res', { en: g.pfx + 'WIN', data: { total_win_amount: w } });
    pushWallet(u);
  }
}

// ---------------------------------------------------------------- game answers
const full10 = cards => Object.fromEntries(DIGITS.map(k => [k, cards[k] || 0]));
function info3(u) {
  const g = G3, bet = g.phase === 'bet';
  return { _id: g.round.id, game_id: g.round.no, game_type: 'SINGLE_CHANCE_3D_ONE', game_state: bet ? 'game_timer_start' : 'start_spin',
    next_deal_time: tstr(bet ? g.round.drawAt : new Date(g.phaseEnd + R3 * 1000)), timer: bet ? secsLeft(g) : 0, total_wallet: total(u),
    last_results: g.results.slice(-10).map(r => ({ result: `${r.card}|${r.reward}`, drawtime: tstr(r.at), result_datetime: dstr(r.at) })),
    notice: `Draw ${g.round.no} at ${tstr(g.round.drawAt)}. Betting closes 20 seconds before the draw.`, current_time: Math.floor(Date.now() / 1000) };
}
function infoS(u) {
  const g = GS, r = g.round;
  return { game_state: g.phase === 'bet' ? 'game_timer_start' : 'start_spin', game_id: r.no, win_card: g.results[g.results.length - 1].card,
    total_wallet: total(u), user_total_bet_amount: sum(tickets.filter(t => t.round === r && t.uid === u._id && t.status !== 1), t => t.total),
    win: g.lastWin.get(u._id) || 0, next_deal_time: tstr(g.phase === 'spin' ? new Date(g.phaseEnd + (INIT + RS) * 1000) : r.drawAt),
    bet_config: { min: { in: BET_MIN }, max: { in: BET_MAX } }, last_win_cards: last10(g), timer: secsLeft(g) };
}
function placeBet(g, c) {
  const { u, d, m } = c, cd = d && d.card_details, keys = g.kind === '3d' ? DIGITS : KEYS;
  if (!cd || typeof cd !== 'object') return no('No bet placed');
  if (g.phase !== 'bet' || g.phaseEnd - Date.now() < (g.kind === '3d' ? CLOSE3 : CLOSES) * 1000) return no('Betting is closed for this draw');
  const cards = {};
  for (const [k, v] of Object.entries(cd)) {
    const a = Number(v);
    if (!keys.includes(k)) return no(`Unknown card ${k}`);
    if (!Number.isInteger(a) || a < 0) return no(`Invalid amount on ${k}`);
    if (g.kind === '3d' && a % UNIT) return no(`Amounts must be multiples of ${UNIT}`);
    if (g.kind === 'sorat' && a && (a < BET_MIN || a > BET_MAX)) return no(`Bet limit on ${k} is ${BET_MIN} to ${BET_MAX}`);
    if (a) cards[k] = a;
  }
  const amount = sum(Object.values(cards), a => a);
  if (!amount) return no('No bet placed');
  if (amount > u.chips) return no('Not enough chips');
  const r = g.round, now = new Date();
  const t = { _id: newId(), ticket_id: ticketId(), game: g.kind, uid: u._id, round: r, cards, total: amount, status: 0, win: 0, createdAt: now, ac: yes(m.AC) };
  wallet(u, -amount, 'BET', u.user_name, g.name, `Ticket ${t.ticket_id}`);
  t.endPoint = u.chips;
  tickets.push(t); tix.set(t.ticket_id, t);
  if (g.kind === '3d') return ok({ _id: t._id, ticket_id: t.ticket_id, draw_datetime: dtstr(r.drawAt), card_details: full10(cards), total_bet_amount: amount, createdAt: iso(now) }, 'Bet placed');
  return ok({ _id: t._id, createdAt: dtstr(now, true), game_id: r.no, ticket_id: t.ticket_id, total_bet_amount: amount, card_details: cards, draw_time: tstr(r.drawAt) }, 'Bet placed');
}
function cancelBet(g, c) {
  const d = c.d || {}, id = String(d.ticket_id || d.g_id || '').trim(), mine = tickets.filter(t => t.game === g.kind && t.uid === c.u._id);
  let t = mine.find(t => t.ticket_id === id.toUpperCase() || t._id === id);
  if (!t && id && (id === g.round.id || id === g.round.no)) t = mine.filter(x => x.round === g.round && x.status === 0).pop();
  if (!t) return no('Ticket not found');
  if (t.status === 1) return no('Ticket is already cancelled');
  if (t.round !== g.round || t.round.result) return no('Only a ticket of the current draw can be cancelled');
  t.status = 1; t.cancelledAt = new Date();
  wallet(c.u, t.total, 'CANCEL', g.name, c.u.user_name, `Cancel of ticket ${t.ticket_id}`);
  return ok({ _id: t._id, ticket_id: t.ticket_id, total_bet_amount: t.total, chips: c.u.chips }, 'Ticket cancelled');
}
// [code, msg, ticket]: 1 claimed now, 2 nothing to take, 3 not found, 4 draw not over
function claimOne(g, u, id) {
  const t = tix.get(String(id ?? '').trim().toUpperCase());
  if (!t || t.game !== g.kind || t.uid !== u._id) return [3, 'Ticket not found'];
  if (t.status === 0) return [4, 'Wait for the round end'];
  if (t.status === 1) return [2, 'Ticket is cancelled'];
  if (t.status === 4) return [2, 'No win on this ticket'];
  if (t.status === 3) return [2, 'Ticket is already claimed', t];
  doClaim(g, t, u);
  return [1, 'Ticket claimed', t];
}
function claim(g, c) {
  const d = c.d && typeof c.d === 'object' ? c.d : {};
  if (g.kind === 'sorat' && !('ticketID' in d)) { // the Take button: every unclaimed win
    const ts = tickets.filter(t => t.game === g.kind && t.uid === c.u._id && t.status === 2);
    if (!ts.length) return no('No win to claim');
    ts.forEach(t => doClaim(g, t, c.u, true)); pushWallet(c.u);
    return ok({ total_win_amount: sum(ts, t => t.win), last_win_cards: last10(g) }, 'Claimed');
  }
  const [code, msg, t] = claimOne(g, c.u, d.ticketID), en = g.kind === 'sorat' ? g.pfx + 'CLAIM_TICKET' : undefined;
  if (code !== 1) return { en, ...no(msg) };
  if (g.kind === 'sorat') return { en, ...ok({ ticket_id: t.ticket_id, total_win_amount: t.win }, msg) };
  return ok({ ticket_id: t.ticket_id, total_win_amount: t.win, result_card: t.round.result.card, x_reward_amount: t.round.result.reward,
    draw_time: iso(t.round.drawAt), createdAt: iso(t.createdAt), last_win_cards: last10(g) }, msg);
}
function allClaim(g, c) {
  const ts = tickets.filter(t => t.game === g.kind && t.uid === c.u._id && t.status === 2);
  ts.forEach(t => doClaim(g, t, c.u, true));
  if (ts.length) pushWallet(c.u);
  return ok({ count: ts.length, total_win_amount: sum(ts, t => t.win) }, ts.length ? 'All wins claimed' : 'No win to claim');
}
const myTickets = (u, kinds, rg) => tickets.filter(t => kinds.includes(t.game) && t.uid === u._id && inRange(rg, t.createdAt));
function histRow(t) {
  const r = t.round, res = r.done ? r.result : null;
  const row = { _id: t._id, ticket_id: t.ticket_id, game_id: r.no, total_bet_amount: t.total, total_win_amount: t.win, status: t.status,
    result_card: res ? res.card : '', x_reward_amount: res ? res.reward : 0 };
  if (t.game === 'sorat') return { ...row, draw_time: dtstr(r.drawAt), createdAt: dtstr(t.createdAt, true), card_details: t.cards };
  return { ...row, draw_time: iso(r.drawAt), createdAt: iso(t.createdAt), draw_time_formatted: dtstr(r.drawAt), card_details: full10(t.cards), draw_datetime: dtstr(r.drawAt) };
}
function history(g, c) {
  const rg = range(c.d);
  if (!rg) return no('Invalid date', { game_lists: [] });
  return ok({ game_lists: myTickets(c.u, [g.kind], rg).reverse().map(histRow) });
}
function report(g, c) {
  const rg = range(c.d);
  if (!rg) return no('Invalid date', { game_lists: [] });
  const ts = myTickets(c.u, [g.kind], rg).filter(t => t.status !== 1);
  if (!ts.length) return ok({ game_lists: [] });
  const play = sum(ts, t => t.total), win = sum(ts, t => t.win), claimed = sum(ts, t => (t.status === 3 ? t.win : 0));
  const comm = Math.floor((play * COMMISSION) / 100);
  return ok({ game_lists: [{ user_name: c.u.user_name, play_amount: play, win_amount: win, claim_amount: claimed, unclaim_amount: win - claimed,
    end_amount: play - win, commission_amount: comm, ntp_amount: play - win - comm }] });
}
function turnover(c) {
  const n = c.d && c.d.user_name, o = n ? byName(n) : c.u;
  const u = o && (o === c.u || o.parent === c.u._id) ? o : c.u, days = new Map();
  for (const l of logs) if (l.uid === u._id) {
    const k = dstr(l.createdAt), e = days.get(k);
    if (e) e.closingBalance = l.total_bucket; else days.set(k, { openingBalance: l.opening_bal, closingBalance: l.total_bucket, date: k });
  }
  return ok({ game_lists: [...days.values()].reverse() });
}

// ---------------------------------------------------------------- request handlers
const H = {};
H.AppLunchDetails = c => {
  const d = c.d || {}, u = byName(d.user_name);
  if (!u || u.password !== String(d.password ?? '')) return no('Invalid user name or password');
  if (u.blocked) return no(u.blockMsg);
  if (c.s.data.u && c.s.data.u !== u) detach(c.s);
  for (const s of [...u.socks]) if (s !== c.s) { s.emit('res', { en: 'OSR', data: '' }); detach(s); }
  c.s.data.u = u; u.socks.add(c.s);
  const live = GAMES.find(g => tickets.some(t => t.uid === u._id && t.round === g.round && t.status === 0));
  return ok({ rejoin: !!live, _id: u._id, user_name: u.user_name, chips: u.chips, game_winning: u.game_winning, table_id: live ? live.round.id : '' }, 'Login successful');
};
H.ResetPassword = c => {
  const p = String((c.d && c.d.New_password) ?? '').trim();
  if (!p) return no('Enter a new password', { message: 'Enter a new password' });
  c.u.password = p;
  return ok({ message: 'Your password has been changed' }, 'Password changed');
};
H.GAME_HISTORY = c => {
  const rg = range({ ...(c.d || {}), is_filter: true });
  if (!rg) return no('Invalid date', { game_lists: [] });
  const ts = myTickets(c.u, ['3d', 'sorat'], rg).filter(t => t.status !== 1);
  if (!ts.length) return ok({ game_lists: [] });
  const play = sum(ts, t => t.total), win = sum(ts, t => t.win);
  return ok({ game_lists: [{ play_amount: play, win_amount: win, end_amount: play - win }] });
};
H.WITHDRAW_DETAILS = c => ok({ userInfos: { chips: c.u.chips, game_winning: c.u.game_winning } });
H.PLACE_WITHDRAW_REQUEST = c => {
  const text = String((c.d && c.d.amount) ?? '').trim(), a = Number(text);
  if (!text || !Number.isFinite(a) || a <= 0) return no('Enter a valid amount');
  if (a > total(c.u)) return no('Amount is more than your balance');
  const w = { _id: newId(), uid: c.u._id, amount: a, status: 'Pending', createdAt: new Date() };
  withdraws.push(w);
  return ok({ _id: w._id, amount: a, status: w.status }, 'Withdraw request placed');
};
H.TRANSACTIONS = c => ok({ lists: withdraws.filter(w => w.uid === c.u._id).reverse().map(w => ({ _id: w._id, amount: w.amount, status: w.status, createdAt: iso(w.createdAt) })) });
H.CANCEL_WITHDRAW_REQUEST = c => {
  const w = withdraws.find(w => w._id === String((c.d && c.d.wid) ?? '') && w.uid === c.u._id);
  const bad = !w ? 'Request not found' : w.status !== 'Pending' ? `Request is already ${w.status.toLowerCase()}` : '';
  if (bad) return { flag: true, err: true, msg: bad, data: '' };
  w.status = 'Cancelled'; w.updatedAt = new Date();
  return { flag: false, err: false, msg: 'Request cancelled', data: { _id: w._id, status: w.status } };
};
H.ADD_CHILD = c => {
  let i = users.filter(u => u.parent === c.u._id).length + 1, name;
  while (byName((name = `${c.u.user_name}c${i}`))) i++;
  const password = String(1000 + rnd(9000)), ch = addUser(name, password, 0, 0, c.u._id);
  return ok({ _id: ch._id, user_name: name, password }, 'Sub-account created');
};
H.CHILD_LIST = c => ok({ lists: users.filter(u => u.parent === c.u._id).map(u => ({ _id: u._id, user_name: u.user_name, chips: u.chips, updatedAt: iso(u.updatedAt) })) });
function move(c, toChild) {
  const d = c.d || {}, ch = byName(d.reciever ?? d.receiver), a = Number(d.amount);
  if (!ch || ch.parent !== c.u._id) return no('Not one of your sub-accounts');
  if (!Number.isInteger(a) || a <= 0) return no('Enter a valid whole amount');
  const [from, to] = toChild ? [c.u, ch] : [ch, c.u];
  if (from.chips < a) return no(toChild ? 'Not enough chips' : `${ch.user_name} has not enough chips`);
  const type = toChild ? 'TRANSFER' : 'DEDUCT', note = `${type} ${from.user_name} to ${to.user_name}`;
  wallet(from, -a, type, from.user_name, to.user_name, note);
  wallet(to, a, type, from.user_name, to.user_name, note);
  return ok({ chips: c.u.chips, child: { user_name: ch.user_name, chips: ch.chips } }, toChild ? 'Chips transferred' : 'Chips deducted');
}
H.TRANSFER = c => move(c, true);
H.DEDUCT_WALLET = c => move(c, false);
H.WALLET_LOGS = c => {
  const rg = range(c.d);
  if (!rg) return no('Invalid date', { lists: [] });
  return ok({ lists: logs.filter(l => l.uid === c.u._id && inRange(rg, l.createdAt)).reverse().map(l => ({ sender: l.sender, receiver: l.receiver,
    trnx_type: l.trnx_type, opening_bal: l.opening_bal, trnx_amount: l.trnx_amount, total_bucket: l.total_bucket, remarks: l.remarks, createdAt: iso(l.createdAt) })) });
};
for (const g of GAMES) {
  const P = g.pfx;
  H[P + 'GAME_INFO'] = c => { g.joined.add(c.s); return ok(g.kind === '3d' ? info3(c.u) : infoS(c.u)); };
  H[P + 'CLOSE_GAME'] = c => { g.joined.delete(c.s); return ok({ Chips: total(c.u) }, 'Game closed'); };
  H[P + 'PLACE_BET'] = c => placeBet(g, c);
  H[P + 'REPEAT_BET'] = c => {
    const t = tickets.filter(t => t.game === g.kind && t.uid === c.u._id && t.status !== 1).pop();
    return t ? placeBet(g, { ...c, d: { card_details: t.cards } }) : no('No earlier bet to repeat');
  };
  H[P + 'CANCEL_BET'] = c => cancelBet(g, c);
  H[P + 'CLAIM'] = c => claim(g, c);
  H[P + 'ALL_CLAIM'] = c => allClaim(g, c);
  H[P + 'AUTO_ON_OFF'] = c => { c.u.auto[g.kind] = yes(c.d && c.d.auto_claim); return ok({ auto_claim: c.u.auto[g.kind] }, 'Auto claim ' + (c.u.auto[g.kind] ? 'on' : 'off')); };
  H[P + 'GAME_HISTORY'] = c => history(g, c);
  H[P + 'REPORT'] = c => report(g, c);
  H[P + 'GAME_TURNOVER'] = turnover;
}
// Yantra report popups (SocketResponse): the answer's data is an object
const units = a => Math.floor(a / UNIT);
H.cancelbetReport = c => ok({ cancelledBets: tickets.filter(t => t.game === '3d' && t.uid === c.u._id && t.status === 1).reverse()
  .map(t => ({ quantity: units(t.total), ticketId: t.ticket_id, createDate: dtstr(t.createdAt, true) })) });
H.TicketRecordReport = c => {
  const ts = tickets.filter(t => t.game === '3d' && t.uid === c.u._id && t.status !== 1).reverse();
  const rows = ts.map(t => {
    const res = t.round.done ? t.round.result : null;
    return { winPosition: res ? res.card.replace('-', ',') : '', won: t.win, istake: t.status === 3 ? 1 : 0, bet: t.total, x: res ? res.reward : 0,
      position: Object.fromEntries(DIGITS.map(k => [k, units(t.cards[k] || 0)])), ticketId: t.ticket_id, createDate: dtstr(t.createdAt, true),
      quantity: units(t.total), endPoint: t.endPoint };
  });
  const purchase = sum(ts, t => t.total), win = sum(ts, t => t.win);
  return ok({ TicketRecord: rows, purchase, win, profit: purchase - win });
};
H.BalanceHistoryReport = c => ok({ BalanceHistory: logs.filter(l => l.uid === c.u._id).reverse().map(l => ({ credit: Math.max(l.delta, 0),
  debit: Math.max(-l.delta, 0), closingBalance: l.total_bucket, remarks: l.remarks, createDate: dtstr(l.createdAt, true) })) });
H.takeMoney = c => {
  const [status, msg, t] = claimOne(G3, c.u, c.d && (c.d.ticketId ?? c.d.ticketID));
  return ok(status === 1 ? { status, msg, ticketId: t.ticket_id, won: t.win, user: { creditPoint: total(c.u) } } : { status, msg });
};

// ---------------------------------------------------------------- HTTP and socket.io
function detach(s) {
  const u = s.data.u;
  if (u) u.socks.delete(s);
  s.data.u = null;
  for (const g of GAMES) g.joined.delete(s);
}
function chooseServer() {
  const left = Math.ceil((STARTED + MAINT * 1000 - Date.now()) / 1000), win = n => `${BASE}window/${n}`;
  return { Maintenance: { MM: left > 0, dtdiff: Math.max(0, left) },
    gameVersions: { new_version: VERSION, ver_msg: `Version ${VERSION} is available. Please update the game.`, exe_url: `${BASE}download/casino-${VERSION}.exe` },
    Window: { loginUrl: win('login'), loginVersion: VERSION, HomeUrl: win('home'), HomeVersion: VERSION, YantraiwindowUrl: win('yantra'),
      YantrawindowVersion: VERSION, SoratUrl: win('sorat'), SoratVersion: VERSION },
    SOCKET_URL: { host: '127.0.0.1', port: PORT }, config: { BASE_URL: BASE } };
}
function admin(block, q) {
  const u = byName(q.user_name);
  if (!u) return [404, { err: true, msg: 'User not found' }];
  u.blocked = block;
  if (block) {
    u.blockMsg = String(q.message || 'Your account has been blocked by the admin');
    const n = u.socks.size;
    send(u, 'USER_BLOCK', { is_block: true, message: u.blockMsg });
    [...u.socks].forEach(detach);
    return [200, { err: false, msg: `${u.user_name} blocked`, sockets: n }];
  }
  return [200, { err: false, msg: `${u.user_name} unblocked` }];
}
const server = http.createServer((req, res) => {
  const url = new URL(req.url, BASE), out = (code, o) => { res.writeHead(code, { 'Content-Type': 'application/json' }); res.end(JSON.stringify(o)); };
  let body = '';
  req.on('data', b => (body += b));
  req.on('end', () => {
    const q = Object.fromEntries(url.searchParams);
    if (body) try { Object.assign(q, JSON.parse(body)); } catch { Object.assign(q, Object.fromEntries(new URLSearchParams(body))); }
    if (url.pathname === '/chooseServer') return out(200, chooseServer());
    if (url.pathname === '/admin/block' || url.pathname === '/admin/unblock') return out(...admin(url.pathname === '/admin/block', q));
    out(404, { err: true, msg: 'Not found' });
  });
});
const io = new Server(server, { transports: ['websocket', 'polling'], cors: { origin: '*' } });
io.on('connection', s => {
  s.data.u = null;
  s.on('req', m => {
    if (typeof m === 'string') try { m = JSON.parse(m); } catch { return; }
    if (!m || typeof m !== 'object') return;
    const en = String(m.en || '');
    if (en === 'hb') return s.emit('res', { en: 'hb', data: '' });
    let r;
    try {
      if (!Object.hasOwn(H, en)) r = no(`Unknown event ${en}`);
      else if (!s.data.u && en !== 'AppLunchDetails') r = no('Please login first');
      else r = H[en]({ s, u: s.data.u, d: m.data, m });
    } catch (e) { console.error(en, e); r = no('Server error'); }
    console.log(`${new Date().toLocaleTimeString()} ${s.data.u ? s.data.u.user_name : '-'} ${en}${r.err ? ' -> ' + r.msg : ''}`);
    const { en: en2, ...rest } = r;
    s.emit('res', { en: en2 || en, ...rest });
  });
  s.on('disconnect', () => detach(s));
});
server.listen(PORT, '127.0.0.1', () => {
  console.log(`casino server stand-in on ${BASE} (3D ${R3}s, Sorat ${INIT}+${RS}s, spin ${SPIN}s)`);
  start3();
  initS();
});
